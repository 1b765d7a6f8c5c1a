/*
 * Provides the skill life cycle that subclasses extend through the OnCasting, OnExecuting, OnExit
 * and OnCooldownComplete hooks. Cast checks the lock, cooldown and execution state, pays the skill
 * cost, fires the cast notifications, starts the cooldown and marks the skill as executing. Tick
 * must then be called repeatedly to advance the cooldown timer and run OnExecuting. Execution ends
 * when a subclass, Stop or Reset sets IsExecuting to false, which triggers OnExit. The caster is
 * the Actor found among the parents at Awake.
 */
using DarkTonic.MasterAudio;
using TelraNor.Attributes;
using TelraNor.EventSystem;
using UnityEngine;
using UnityEngine.Events;
using Framework.Attributes;
using Framework.Character;

namespace Framework.Skill
{
    public class BaseSkill : MonoBehaviour
    {
        [SerializeField] private int _id;
        [SerializeField] private bool _isPassive;
        [SerializeField] private bool _autoCast;
        [SerializeField] [Range(0, 100)] private int _priority;
        [SerializeField] [Range(0, 100)] private float _favour;
        /// <summary>
        /// Its Value, with modifiers applied, is the cooldown in seconds. The Cooldown setter
        /// writes only the base value.
        /// </summary>
        [SerializeField] private TelraNor.Attributes.Attribute _cooldown;
        [SerializeField] private string _castingAnimation;
        /// <summary>
        /// When set, Cast skips InvokeCastingSkill, leaving the cast notifications to another
        /// caller.
        /// </summary>
        [SerializeField] private bool _invokeCastingSkillManually;
        /// <summary>
        /// When set, Cast does not start the cooldown, so StartCooldown must be called instead.
        /// </summary>
        [SerializeField] private bool _startCooldownManually;
        [SerializeField] [Range(0f, 20f)] private float _castingRange;
        [SerializeField] private BaseSkillCost _skillCost;
        [SerializeField] private SkillTag[] _tags;
        [SerializeField] private UnityEvent _onCasting;
        [SerializeField] private UnityEvent _onExit;
        [SerializeField] private UnityEvent _onInterrupt;

        [SerializeField] private bool _lockOtherSkills = true;

        private Actor _caster;

        /// <summary>
        /// Seconds elapsed in the current cooldown, advanced by Tick.
        /// </summary>
        private float _cooldownTimer;
        private bool _isLocked = false;
        private bool _isExecuting = false;
        private bool _isCooldowning = false;
        /// <summary>
        /// When false, Tick stops advancing the cooldown timer but still checks whether the
        /// cooldown is complete.
        /// </summary>
        private bool _isCooldownTimerRunning = true;

        /// <summary>
        /// One-shot flag: the cooldown started by the current cast is dropped in OnExit, and the
        /// flag then clears itself.
        /// </summary>
        private bool _castNoCooldown = false;

        public int Priority {
            get { return _priority; }
        }

        public float Favour {
            get { return _favour; }
        }

        public float Cooldown {
            get { return _cooldown.Value; }
            set { _cooldown.BaseValue = value; }
        }

        public bool AutoCast {
            get { return _autoCast; }
            set { _autoCast = value; }
        }

        public bool IsLocked {
            get { return _isLocked; }
            set { _isLocked = value; }
        }

        public bool IsCooldowning {
            get { return _isCooldowning; }
        }

        public string CastingAnimation {
            get { return _castingAnimation; }
        }

        public float CastingRange {
            get {
                return _castingRange;
            }
        }

        public Transform Target { get; set; }

        public bool InvokeCastingSkillManually {
            get { return _invokeCastingSkillManually; }
            set { _invokeCastingSkillManually = value; }
        }

        public bool StartCooldownManually {
            get { return _startCooldownManually; }
            set { _startCooldownManually = value; }
        }

        public bool LockOtherSkill {
            get { return _lockOtherSkills; }
            set { _lockOtherSkills = value; }
        }

        public bool IsCooldownTimerRunning {
            get { return _isCooldownTimerRunning; }
        }

        public bool IsPassive 
        { 
            get { return _isPassive; } 
            protected set {_isPassive = value; }
        }

        public UnityEvent OnCastingEvent {
            get { return _onCasting; }
        }

        public UnityEvent OnExitEvent {
            get { return _onExit; }
        }
            
        public Actor Caster
        { get { return _caster; } }

		public int Id {
			get { return _id; }
		}

		/// <summary>
		/// A cooldown of 4 with the timer at 1.5 gives 2.5, and the clamp keeps the result between
		/// 0 and the cooldown. When no cooldown is running the timer is 0, so this reads the full
		/// cooldown.
		/// </summary>
		public float RemainingCooldownTime{
			get{ return Mathf.Clamp (_cooldown.Value - _cooldownTimer, 0f, _cooldown.Value); }
		}
			
		public float CooldownTimer{
			get{ return _cooldownTimer; }
		}
			
		public void ResetCooldown(){
			_isCooldowning = false;
			_cooldownTimer = 0f;
		}

		public bool CastNoCooldown {
			get { return _castNoCooldown; }
			// Turning the flag on during a running cooldown ends that cooldown at once.
			set {  
				_castNoCooldown = value;
				if (_isCooldowning && value) {
					_cooldownTimer = 0f;
					_isCooldowning = false;
				}
			}
		}

        public bool IsExecuting
        { 
            get { return _isExecuting; }
            // OnExit runs only on a change from true to false, and before the field is updated, so
            // IsExecuting still reads true inside OnExit.
            protected set { 
                if (_isExecuting && !value) {
                    OnExit();
                }
                _isExecuting = value;
            }
        }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        protected virtual void Awake()
        {
            _caster = GetComponentInParent<Actor>();
        }

        /// <summary>
        /// A passive skill casts itself once at Start, going through the same checks as any other
        /// Cast.
        /// </summary>
        protected virtual void Start()
        { 
            if (_isPassive) {
                Cast();
            }
        }

        public bool HasTag(SkillTag tag)
        {
            if (_tags == null || _tags.Length == 0) {
                return false;
            }

            for (int i = 0; i < _tags.Length; i++) {
                if (_tags[i] == tag) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves the timer forward, capped at Cooldown. With the timer at 1, a cooldown of 4 and a
        /// duration of 5, the timer becomes 4, and the next Tick completes the cooldown even while
        /// the timer is paused.
        /// </summary>
        public virtual void FasterCooldown(float duration)
        {
            _cooldownTimer = Mathf.Clamp(_cooldownTimer + duration, 0, Cooldown);
        }

        /// <summary>
        /// Used when cooldowns start manually. Does nothing while CastNoCooldown is set.
        /// </summary>
        public virtual void StartCooldown()
        {
            if (!_castNoCooldown) {
                _isCooldowning = true;
                _cooldownTimer = 0f;
            }
        }

        public void Cast()
        {
            if (_isLocked || _isCooldowning || _isExecuting)
                return;
            // The cost is consumed only after the state checks pass. A failed Consume aborts the
            // cast with nothing else changed.
            if (_skillCost != null && !_skillCost.Consume()) {
                return;
            }
            if (!_invokeCastingSkillManually) {
                InvokeCastingSkill();
            }
            if (!_startCooldownManually) {
                // The cooldown runs during execution. With CastNoCooldown set, OnExit discards it.
                _isCooldowning = true;
            }
            _cooldownTimer = 0f;
            // IsExecuting is set before OnCasting, so a subclass can end execution inside
            // OnCasting, which then runs OnExit within the same Cast.
            IsExecuting = true;
            OnCasting();
        }

        public void InvokeCastingSkill()
        {
            // Plays a sound event, broadcasts "cast" with the caster and this skill, then invokes
            // the serialized casting event.
            MasterAudio.FireCustomEvent("CustomSound", transform, true);
            Messenger.Broadcast<Actor, BaseSkill>("cast", Caster, this);
            _onCasting.Invoke();
        }

        public void AddCooldownModifier(AttributeModifier mod)
        {
            _cooldown.AddModifier(mod);
        }

        public void RemoveCooldownModifier(AttributeModifier mod)
        {
            _cooldown.RemoveModifier(mod);
        }

        public void RemoveCooldownModifierFromSource(object source)
        {
            _cooldown.RemoveAllModifiersFromSource(source);
        }

        public virtual void Reset()
        {
            // Ending execution first lets OnExit run while the old cooldown and flags are still in
            // place. The fields are then cleared regardless.
            IsExecuting = false;
            _cooldownTimer = 0f;
            _isCooldowning = false;
            _castNoCooldown = false;
        }

        public virtual void Stop()
        {
            // The interrupt event fires even when the skill is not executing, while OnExit follows
            // only if it was executing.
            _onInterrupt.Invoke();
            IsExecuting = false;
        }

        /// <summary>
        /// Uses Time.deltaTime, so it must be called repeatedly. A 3 second cooldown completes on
        /// the tick where the summed frame times reach 3; the timer then resets and
        /// OnCooldownComplete is called.
        /// </summary>
        public void Tick()
        {
            if (_isCooldowning) {
                if (_isCooldownTimerRunning) {
                    _cooldownTimer += Time.deltaTime;
                }
                if (_cooldownTimer >= _cooldown.Value) {
                    _isCooldowning = false;
                    _cooldownTimer = 0f;
                    OnCooldownComplete();
                }
            }
            // The execution hook runs after the cooldown update in the same tick.
            if (IsExecuting) {
                OnExecuting();
            }
        }

        public virtual void SetActiveCooldownTimer(bool active)
        {
            _isCooldownTimerRunning = active;
        }

        protected virtual void OnCooldownComplete()
        {
        }

        protected virtual void OnCasting()
        {
        }

        protected virtual void OnExecuting()
        {
        }

        protected virtual void OnSubcribeAttributeUpdater(AttributeGroup attributeGroup)
        {
        }

        protected virtual void OnUpdateAttributes(AttributeGroup attributeGroup)
        {
        }

		protected virtual void OnExit()
        {
			// With CastNoCooldown set, the cooldown from this cast is cancelled and the flag is
			// cleared, so the flag covers one cast only.
			if (_castNoCooldown) {
				_cooldownTimer = 0f;
				_isCooldowning = false;
				_castNoCooldown = false;
			}

            _onExit.Invoke();
        }
    }
}
