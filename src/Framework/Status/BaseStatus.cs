using UnityEngine;

namespace Framework.Status
{
    /// <summary>
    /// A status lives as a child of its host while the host's StatusEngine keeps it: the engine
    /// calls StartStatus when it is applied, Execute every frame and End when it expires, is
    /// stopped or is cleared.
    /// </summary>
    public abstract class BaseStatus : MonoBehaviour
    {
        [SerializeField]
        private float _duration;

        [SerializeField]
        private bool _ignoreDuration;

        [SerializeField]
        private int _maxStack = 1;

        [SerializeField]
        private bool _isNegative;

        [SerializeField]
        private StatusTag[] _tags;

        private Transform _trans;
        private StatusEngine _engine;

        public float Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        public bool IgnoreDuration
        {
            get { return _ignoreDuration; }
            set { _ignoreDuration = value; }
        }

        public int MaxStack
        {
            get { return _maxStack; }
            set { _maxStack = value; }
        }

        public bool IsNegative
        {
            get { return _isNegative; }
            protected set { _isNegative = value; }
        }

        public GameObject SourceGameObject { get; private set; }

        public Transform CachedTransform
        {
            get { return _trans; }
        }

        /// <summary>
        /// SourceId and Prefab are set only through Attach.
        /// </summary>
        internal int SourceId { get; private set; }
        internal GameObject Prefab { get; private set; }
        internal float ElapsedTime { get; set; }

        /// <summary>
        /// Subclasses overriding Awake must call base.Awake, or CachedTransform stays null.
        /// </summary>
        protected virtual void Awake()
        {
            _trans = transform;
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void StartStatus()
        {
        }

        public virtual void Execute()
        {
        }

        public virtual void SetActiveRenderer(bool active)
        {
        }

        protected virtual void End()
        {
        }

        /// <summary>
        /// Ends the status early; the engine removes it as if it had expired.
        /// </summary>
        public void Stop()
        {
            // Before Attach or after Detach there is no engine, and Stop does nothing.
            if (_engine != null)
            {
                _engine.ClearStatus(this);
            }
        }

        public bool HasTag(StatusTag tag)
        {
            // With no tags set, no tag matches.
            if (_tags == null)
            {
                return false;
            }

            for (int i = 0; i < _tags.Length; i++)
            {
                if (_tags[i] == tag)
                {
                    return true;
                }
            }

            return false;
        }

        internal void Attach(StatusEngine engine, GameObject source, int sourceId, GameObject prefab)
        {
            _engine = engine;
            SourceGameObject = source;
            SourceId = sourceId;
            Prefab = prefab;
            // Reset on every Attach, so each application counts time from zero.
            ElapsedTime = 0f;
        }

        internal void Detach()
        {
            // End runs first, while SourceGameObject is still set, so overrides can still read it.
            End();
            _engine = null;
            // SourceId and Prefab stay set after Detach.
            SourceGameObject = null;
        }
    }
}
