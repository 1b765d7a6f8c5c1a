/*
 * Connects the on-screen joystick and buttons to an Actor while player control is on, and hands
 * the actor to AI with the PathFinder movement engine when it is off. Toggling Active swaps the
 * actor's MovementEngine, copying state across, and adds or removes listeners. The switch then
 * finishes in Update on a later frame, and meanwhile the _waitToEnableInput and
 * _waitToDisableInput flags make the joystick handlers ignore input. Button presses don't cast
 * directly: RequestCastSkill enters the cast state and records a skill id, and the next Update
 * casts it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;
using TelraNor.Util;
using TelraNor.UI;

namespace Framework.Character
{
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Actor))]
	public class PlayerInput : MonoBehaviour
	{
		[SerializeField]
		public ETCJoystick _joystick;
		
		[SerializeField]
		public Button _btnDash;
		
		[SerializeField]
		public Button _btnAttack;
		
		[SerializeField] 
		public Button _btnSkill0;

		[SerializeField]
		public Button _btnSkill1;

		[SerializeField]
		public Button _btnSkill2;

		[SerializeField]
		private Task[] _ignoreTasks;
		 
		public const float JOYSTICK_THRESHOLD = 0.1f;

		private Actor _actor;

		private HoldEventTrigger _holdEventTrigger;

		private MovementEngine _movementEngine;
		private PathFinder _pathFinder;

		[SerializeField] private bool _active = true;
		public bool Lock { get; set; }

		private bool _waitedToCast;
		/// <summary>
		/// -99 marks that no skill request is pending; the field returns to it whenever a pending
		/// request is used or dropped.
		/// </summary>
		private int _waitedSkillId = -99;
		
		private bool _waitToEnableInput;
		private bool _waitToDisableInput;
		public bool IsHoldingAttackButton { get { return _holdEventTrigger.IsHolding; } }
		
		public bool IsUsingJoystick { get; set; }
		
		public Vector2 JoystickDirection { get; private set; }
		private float _joystickDirScalar = 1;
		public float JoystickDirectionScalar
		{
			get { return _joystickDirScalar; }
			set { _joystickDirScalar = value; }
		}

		public bool Active
		{
			get { return _active; }
			set
			{
				_active = value;
				// Player control and AI are exclusive: turning input on disables the actor's AI,
				// and turning it off enables it.
				_actor.EnableAI = !value;
				if (value)
				{
					SubcribePlayerInput();
				}
				else
				{
					UnsubcribePlayerInput();
				}
			}
		}

		private void Awake()
		{
			_actor = GetComponent<Actor>();

			_movementEngine = _actor.GetComponent<MovementEngine>();
			_pathFinder = _actor.GetComponent<PathFinder>();
		}

        public void SetButtons(ETCJoystick joytick, Button btnDash, Button btnAttack, Button btnSkill0, Button btnSkill1, Button btnSkill2)
		{
			_joystick = joytick;
			_btnDash = btnDash;
			_btnAttack = btnAttack;
			_btnSkill0 = btnSkill0;
			_btnSkill1 = btnSkill1;
			_btnSkill2 = btnSkill2;

			if (_btnAttack != null)
            {
				_holdEventTrigger = _btnAttack.GetComponent<HoldEventTrigger>();
			}

			// Reassigning Active reruns the setter, so listeners attach to the buttons just given;
			// _joystick is used there without a null check, so a joystick must be passed. An
			// active player then starts in the idle state.
			Active = _active;

			if (Active)
			{
				_actor.ChangeState<ActorIdleState>();
			}
		}

		private void Update()
		{
			// A pending request lasts only until this Update: it is cast if the actor is in the
			// cast state and that skill isn't already executing, and is discarded otherwise.
			if (_waitedToCast && _actor.IsCurrentState<ActorCastSkillState>()
				&& !_actor.SkillEngine.GetSkillById(_waitedSkillId).IsExecuting)
			{
				_actor.SkillEngine.CastSkillById(_waitedSkillId);
				_waitedToCast = false;
				_waitedSkillId = -99;
			}
			else
			{
				_waitedToCast = false;
				_waitedSkillId = -99;
			}

			if (_active && _waitToEnableInput)
			{
				// Once input is on, every configured task is marked ignored and completed in the
				// same frame.
				foreach (Task t in _ignoreTasks)
				{
					t.Ignore = true;
					t.IsCompleted = true;
				}

				_waitToEnableInput = false;
			}
			else if (!_active && _waitToDisableInput)
			{
				// After input turns off, an actor left in the empty state is sent to its default
				// state, and the tasks are restored only once that state is confirmed; otherwise
				// the check repeats next frame.
				if (_actor.IsInEmptyState())
				{
					_actor.BackToDefaultState();
					if (_actor.IsCurrentDefaultState())
					{
						foreach (Task t in _ignoreTasks)
						{
							t.Ignore = false;
						}

						_waitToDisableInput = false;
					}
				}
				else
				{
					foreach (Task t in _ignoreTasks)
					{
						t.Ignore = false;
					}

					_waitToDisableInput = false;
				}
			}
		}

		private void SubcribePlayerInput()
		{
			// The joystick engine takes over the state of whichever engine was active before it
			// becomes the actor's MovementEngine.
			_movementEngine.CopyState(_actor.MovementEngine);
			_actor.MovementEngine = _movementEngine;

			_joystick.onMoveStart.AddListener(OnJoystickMovementStart);
			_joystick.onMove.AddListener(OnJoystickMovement);
			_joystick.onMoveEnd.AddListener(OnJoystickMovementEnd);

			if (_holdEventTrigger != null)
			{
				_holdEventTrigger.OnHold.AddListener(OnAttack);
			}
			
			if (_btnDash != null)
            {
				_btnDash.onClick.AddListener(OnDash);
			}

			if (_btnSkill0 != null)
            {
				// The three skill buttons request skill ids 0, 1 and 2 through OnSkill1, OnSkill2
				// and OnSkill3.
				_btnSkill0.onClick.AddListener(OnSkill1);
			}

			if (_btnSkill1 != null)
			{
				_btnSkill1.onClick.AddListener(OnSkill2);
			}

			if (_btnSkill2 != null)
			{
				_btnSkill2.onClick.AddListener(OnSkill3);
			}

			// The paired flags are exclusive, so enabling cancels a pending disable and the
			// reverse.
			_waitToEnableInput = true;
			_waitToDisableInput = false;
		}

		private void UnsubcribePlayerInput()
		{
			_pathFinder.CopyState(_actor.MovementEngine);
			_actor.MovementEngine = _pathFinder;
			
			_joystick.onMoveStart.RemoveListener(OnJoystickMovementStart);
			_joystick.onMove.RemoveListener(OnJoystickMovement);
			_joystick.onMoveEnd.RemoveListener(OnJoystickMovementEnd);
			
			if (_holdEventTrigger != null)
            {
				_holdEventTrigger.OnHold.RemoveListener(OnAttack);
			}
			
			if (_btnDash != null)
            {
				_btnDash.onClick.RemoveListener(OnDash);
			}

			if (_btnSkill0 != null)
            {
				_btnSkill0.onClick.RemoveListener(OnSkill1);
			}

			if (_btnSkill1 != null)
			{
				_btnSkill1.onClick.RemoveListener(OnSkill2);
			}
			
			if (_btnSkill2 != null)
			{
				_btnSkill2.onClick.RemoveListener(OnSkill3);
			}

			_waitToDisableInput = true;
			_waitToEnableInput = false;
		}

		private void OnJoystickMovementStart()
		{
			// Set before the guard, so the flag tracks the stick even while input is blocked.
			IsUsingJoystick = true;
			
			if (Lock || !Active || _waitedToCast || _waitToEnableInput || _actor.MovementEngine.BlockMovement || _waitToDisableInput) return;

			if (!_actor.SkillEngine.IsBusy)
			{
				// Starting to move drops the actor into the empty state unless a skill is keeping
				// the engine busy.
				_actor.ChangeToEmptyState();
			}
		}

		private void OnJoystickMovement(Vector2 dir)
		{
			// The direction is scaled before the guard, e.g. a stick at (1, 0) with scalar 0.5
			// reports (0.5, 0).
			JoystickDirection = dir * JoystickDirectionScalar;
			
			if (Lock || !Active || _actor.MovementEngine.BlockMovement || _waitedToCast || _waitToEnableInput || _waitToDisableInput) return;

			_actor.MovementEngine.MoveDirection(JoystickDirection);

			if(!_actor.SkillEngine.IsBusy)
            {
				_actor.AnimationEngine.ChangeAnimation("run", true);
			}
		}

		private void OnJoystickMovementEnd()
		{
			IsUsingJoystick = false;
			if (Lock || !Active || _waitedToCast || _actor.MovementEngine.BlockMovement || _waitToEnableInput || _waitToDisableInput) return;

			// Releasing the stick stops movement and, unless a skill is busy, resets animation
			// speed and returns to idle.
			_actor.MovementEngine.IsMoving = false;

			if (!_actor.SkillEngine.IsBusy)
			{
				_actor.AnimationEngine.TimeScale = 1;
				_actor.ChangeState<ActorIdleState>();
			}
		}
		
		private void OnDash()
		{
			if (!_active || _actor.SkillEngine.IsBusy || Lock) return;

			// Dash is handled as a skill: it requests skill id 6, and attack requests id -1.
			RequestCastSkill(6);
		}
		
		private void OnAttack()
		{
			if (!_active || _actor.SkillEngine.IsBusy || Lock) return;

			RequestCastSkill(-1);
		}

		private void OnSkill1()
		{
			if (!_active || _actor.SkillEngine.IsBusy || Lock) return;

			RequestCastSkill(0);
		}

		private void OnSkill2()
		{
			if (!_active || _actor.SkillEngine.IsBusy || Lock) return;
			
			RequestCastSkill(1);
		}

		private void OnSkill3()
		{
			if (!_active || _actor.SkillEngine.IsBusy || Lock) return;

			RequestCastSkill(2);
		}
		
		private void RequestCastSkill(int skillId)
		{
			// Only one request can be pending at a time; further presses before the next Update
			// are ignored.
			if (!_waitedToCast)
            {
				_actor.ChangeState<ActorCastSkillState>();
				_waitedToCast = true;
				_waitedSkillId = skillId;
			}
		}
	}
}
