/*
 * Base for talents. TalentManager sets Players, calls Begin once when the talent is added, then
 * calls Run on every frame.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Framework.Talent
{
    public abstract class BaseTalent : MonoBehaviour
    {
        public List<Character.Actor> Players { get; set; }

        public virtual void Begin()
        {
            
        }

        public virtual void Run()
        {
            
        }

        public virtual void End()
        {
            
        }
    }
}
