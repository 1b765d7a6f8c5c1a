/*
 * Pushes an enemy struck by the sibling Bullet2D in the direction the bullet moved on its last
 * frame. Update stores the per-frame displacement in _vec. When the bullet raises OnHitTarget, the
 * target is tweened through its MovementEngine to a point _dist past the bullet along that
 * direction, over _knockBackDuration seconds.
 */
using Framework.Character;
using UnityEngine;
using TelraNor.Inspector;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// Bullet knock back.
    /// </summary>
    public class BulletKnockBack : MonoBehaviour
    {
        [SerializeField]
        [Range(0f, 5f)]
        private float _dist = 0.5f;

        [SerializeField]
        private float _knockBackDuration = 0.1f;

        private Bullet2D _bullet;
        private Transform _trans;
        private Vector3 _startPos;
        private Vector3 _vec;
        private Vector3 _oldPos;

        #region [Unity API]

        /// <summary>
        /// Relies on Awake, which Unity runs first, having found the Bullet2D.
        /// </summary>
        private void OnEnable()
        {
            _bullet.OnHitTarget += OnKnockBack;
        }

        private void OnDisable()
        {
            _bullet.OnHitTarget -= OnKnockBack;
        }

        private void Awake()
        {
            _trans = transform;
            _bullet = GetComponent<Bullet2D>();
        }

        private void Start()
        {
            _startPos = _trans.position;
            _oldPos = _trans.position;
        }

        private void Update()
        {
            // The displacement since the previous frame, used only for its direction; if the
            // bullet did not move, Vector3.Normalize returns zero and the target is pushed to the
            // bullet's own position.
            _vec = _trans.position - _oldPos;
            _oldPos = _trans.position;
        }

        #endregion

        /// <summary>
        /// Knocks back the hit target.
        /// </summary>
        /// <param name="target">Target.</param>
        private void OnKnockBack(Actor target)
        {
            // Objects marked static are never pushed.
            if (target != null && !target.gameObject.isStatic)
            {
                // For example, a bullet at (2,0,0) that moved (0.1,0,0) last frame, with _dist
                // 0.5, sends the target to (2.5,0,0).
                var toPos = _trans.position + Vector3.Normalize(_vec) * _dist;
                target.MovementEngine.ForceMoveTweening(toPos, _knockBackDuration);
            }
        }
    }
}
