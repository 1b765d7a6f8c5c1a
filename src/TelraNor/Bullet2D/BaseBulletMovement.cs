using UnityEngine;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// Moves a Bullet2D. Bullet2D enables it and calls StartMovement when fired, and calls Reset
    /// on despawn, which disables it until the next shot.
    /// </summary>
    public abstract class BaseBulletMovement : MonoBehaviour
    {
        public virtual void StartMovement()
        {
        }

        public virtual void Reset()
        {
            enabled = false;
        }
    }
}
