/*
 * Sets the object's z from the y of its parent, or from its own y when it has no parent, minus an
 * offset; this happens once on enable when static is set, and on a timer in Update.
 */
using UnityEngine;
using TelraNor.Inspector;

namespace Framework.Util
{
    public class AutoSortingLayer : MonoBehaviour
    {
        [SerializeField]
        private bool _static;
        [SerializeField]
        [Range(0f, 10f)]
        [HideConditional("_static", false)]
        private float _updatePeriod = 0.1f;

        private Transform _trans;
        [SerializeField]
        private float _offsetZ;

        private float _timer;

        void Awake()
        {
            _trans = transform;
        }

        void OnEnable()
        {
            if (_static)
            {
                Refresh();
            }
        }

        void Update()
        {
            _timer += Time.deltaTime;
            // Update runs whether or not static is set, refreshing once every update period
            // seconds.
            if (_timer >= _updatePeriod)
            {
                _timer = 0f;
                Refresh();
            }
        }

        public void Refresh()
        {
            Vector3 pos = _trans.position;
            if (_trans.parent != null)
            {
                // Example: a parent y of 2 and an offset of 0.5 give a z of 1.5, so lower objects
                // get a smaller z.
                pos.z = _trans.parent.position.y - _offsetZ;
            }
            else
            {
                pos.z = _trans.position.y - _offsetZ;
            }
            _trans.position = pos;
        }
    }
}
