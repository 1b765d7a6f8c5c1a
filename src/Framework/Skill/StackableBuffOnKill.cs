/*
 * Attribute buff on the caster whose strength grows with kills. The first cast registers one
 * modifier, and each "killby" message naming the caster as attacker adds a stack and rewrites that
 * modifier's Value. Stacks expire together when _duration seconds pass without a kill, and also
 * reset when the skill exits.
 */
using UnityEngine;
using TelraNor.Attributes;
using TelraNor.EventSystem;
using Framework.Character;
using Framework.Attributes;
using TelraNor.Util;

namespace Framework.Skill {
	/// <summary>
	/// Buff that stacks each time the caster kills a target
	/// </summary>
	public class StackableBuffOnKill : BaseSkill 
	{
		[SerializeField, Range(0, 10)]
		private float _duration;
		[SerializeField, Range(1, 30)]
		private int _maxStack = 20;
		[SerializeField, Range(0, 1)]
		private float _buffPercentage;
		[SerializeField]
		private ModifierData _buffData;

		private int _currentStack;
		private bool _active;
		private float _timer;
		private bool _modifierAdded;

		public float ActiveDuration {
			get { return _duration; }
			set { _duration = value; }
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			Messenger.AddListener<Actor, Actor, int> ("killby", OnKill);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			Messenger.RemoveListener<Actor, Actor, int> ("killby", OnKill);
		}

		private void OnKill(Actor target, Actor attacker, int skillId)
		{
			// Kills by other actors, and kills while the skill is locked, are ignored.
			if (IsLocked || attacker != Caster) {
				return;
			}
			_active = true;
			_timer = 0;
			if (_currentStack < _maxStack) {
				_currentStack++;
			}
			// Value is the stack count times _buffPercentage, capped at _maxStack stacks; with 4
			// stacks and 0.05 it becomes 0.2.
			_buffData.Modifier.Value = _currentStack * _buffPercentage;
		}

		protected override void OnCasting ()
		{
			base.OnCasting ();
			// _modifierAdded is never cleared, so the modifier is registered only once for this
			// component's life.
			if (!_modifierAdded) {
				Caster.Attribute.AddModifier (_buffData.AttributeName, _buffData.Modifier, null);
				_modifierAdded = true;
			}
		}

		protected override void OnExecuting ()
		{
			base.OnExecuting ();
			if (_active) {
				// _timer restarts on each kill, so the buff lasts _duration seconds after the
				// latest kill.
				_timer += Time.deltaTime;
				if (_timer >= _duration) {
					_active = false;
					_timer = 0;
					_currentStack = 0;
					_buffData.Modifier.Value = 0;
				}
			}

		}

		protected override void OnExit ()
		{
			base.OnExit ();
			_active = false;
			_timer = 0;
			_currentStack = 0;
			_buffData.Modifier.Value = 0;
		}
	}
}
