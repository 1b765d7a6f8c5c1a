/*
 * Calls the base StartMovement and adds no movement of its own.
 */
using TelraNor.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class MoveToTargetPosition : BaseBulletMovement
    {

        public override void StartMovement()
        {
            base.StartMovement();

        }
    }
}
