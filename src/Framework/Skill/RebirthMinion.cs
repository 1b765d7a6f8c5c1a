/*
 * Pairs a summoned actor with the RebirthMaster that will recall it.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Skill
{
    public class RebirthMinion : MonoBehaviour
    {
        public RebirthMaster RebirthMaster;
        public Actor Minion;
    }
}
