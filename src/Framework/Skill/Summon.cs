/*
 * Summoning skill: casting blocks the caster's movement, then spawns each MinionPrefab's Amount of
 * minions. It summons at once when there is no casting animation or event name, or otherwise when
 * the named Spine event fires during the casting animation. Each minion takes the caster's team,
 * final target, layer and movement bound, and is tracked until a "hzero" message carries its
 * instance id. OnSummonMinionEvent and OnMinionDieEvent let other code follow both steps. Exit
 * restores movement unless a BLOCK_MOVEMENT status is active, and returns to idle.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.Extensions;
using TelraNor.Util;
using TelraNor.EventSystem;
using Framework.Attributes;
using Spine.Unity;
using Spine;
using System.Collections.Generic;

namespace Framework.Skill {
public class Summon : BaseSkill, ISummonSkill
{
	[SerializeField, Range(1, 100)]
	private int _limitMinionNumber = 1;
	[SerializeField]
	private MinionPrefab[] _monsterPrefabs;
	[SerializeField]
	private GameObject _summonEffect;
	[SerializeField]
	private Bound2D _localBound;
	[SerializeField]
	private string _eventName;

	private EventData _summonEventData;

	private List<Actor> _minions;
	/// <summary>
	/// Instance ids of live minions, kept beside _minions so unrelated deaths are rejected without
	/// scanning the list.
	/// </summary>
	private HashSet<int> _minionIds;

	public List<Actor> Minions { get { return _minions; } }
	public int LimitMinionNumber { get { return _limitMinionNumber; } }
	public MinionPrefab[] MinionPrefabs { get { return _monsterPrefabs; } }

	public delegate void SummonMinion(Actor minion);
	public delegate void MinionDie(Actor minion);

	public event SummonMinion OnSummonMinionEvent;
	public event MinionDie OnMinionDieEvent;

	protected override void OnEnable ()
	{
		base.OnEnable ();
		Messenger.AddListener<int> ("hzero", OnMinionDie);
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		Messenger.RemoveListener<int> ("hzero", OnMinionDie);
	}

	protected override void Awake ()
	{
		base.Awake ();
		_minions = new List<Actor> (_limitMinionNumber);
		_minionIds = new HashSet<int> ();
	}

	protected override void Start ()
	{
		base.Start ();
		// The handler is subscribed only when FindEvent returns data, and it listens on the
		// caster's whole AnimationState.
		_summonEventData = Caster.AnimationEngine.FindEvent (_eventName);
		if (_summonEventData != null) {
			Caster.AnimationEngine.AnimationState.Event += OnSummon;
		}	
	}

	private void OnMinionDie(int id) {
		if (!_minionIds.Contains (id)) {
			return;
		}
		// Only the first matching minion is announced and removed; the id set and the list are
		// updated together so they stay in step.
		for (var i = _minions.Count - 1; i >= 0; i--) {
			var actor = _minions [i];
			if (actor.gameObject.GetInstanceID () == id) {
				if (OnMinionDieEvent != null) {
					OnMinionDieEvent (actor);	
				}
				_minionIds.Remove (actor.gameObject.GetInstanceID ());
				_minions.RemoveAt (i);
				break;
			}
		}
	}

	protected override void OnCasting ()
	{
		base.OnCasting ();
		Caster.MovementEngine.BlockMovement = true;
		if (!CastingAnimation.IsNotEmpty ()) {
			Summoning ();
			IsExecuting = false;
			return;
		} 
		if (!_eventName.IsNotEmpty ()) {
			Summoning ();
			IsExecuting = false;
			return;
		}


	}

	protected override void OnExecuting ()
	{
		base.OnExecuting ();
		// Execution ends once the casting animation is current and complete; without a casting
		// animation, OnCasting has already ended it.
		if (CastingAnimation.IsNotEmpty () && Caster.AnimationEngine.EnsureSetAnimation (CastingAnimation) && Caster.AnimationEngine.IsCurrentAnimationComplete) {
			IsExecuting = false;
		}
	}

	protected override void OnExit ()
	{
		base.OnExit ();
		if(!Caster.StatusEngine.HasStatusWithTag( Framework.Status.StatusTag.BLOCK_MOVEMENT ))
			Caster.MovementEngine.BlockMovement = false;
		Caster.AnimationEngine.ChangeAnimation ("idle", true);
	}

	private void Summoning() {
		foreach (var monster in _monsterPrefabs) {
			for (var i = 0; i < monster.Amount; i++) {
				// A random offset from _localBound is added to the caster's position, and the
				// result is passed through MathUtils.Bound2D with the caster's MovementBound.
				var position = MathUtils.RandomPointInBound2D (_localBound) + Caster.CachedTransform.position;
				position = MathUtils.Bound2D (position, Caster.MovementEngine.MovementBound);
				if (_summonEffect != null) {
					PoolFactory.Spawn (_summonEffect, position, Quaternion.identity);
				}
				var obj = PoolFactory.Spawn (monster.Prefab, position, Quaternion.identity);
				Actor summonedActor = obj.GetComponent<Actor> ();
				if (summonedActor != null) {
					// Listeners run before the attribute setter, team, target, layer and bound
					// below are applied.
					if (OnSummonMinionEvent != null) {
						OnSummonMinionEvent (summonedActor);
					}
					// set attributes
					if (monster.AttributeSetter != null) {
						monster.AttributeSetter.SetAttributes (summonedActor, Caster);
					}
					summonedActor.TeamId = Caster.TeamId;
					summonedActor.FinalTarget = Caster.FinalTarget;
					summonedActor.gameObject.layer = Caster.gameObject.layer;
					if (Caster.MovementEngine != null && summonedActor.MovementEngine != null) {
						summonedActor.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;
					}
					_minions.Add (summonedActor);
					_minionIds.Add (obj.GetInstanceID ());

					if (summonedActor.TeamId == 1) {
						GameManager.AllEnemies.Add (obj);
					}
					var minion = obj.GetComponent<Character.Minion> ();
					if (minion != null) {
						minion.Master = Caster;
					}
				}
			}
		}
	}

	private void OnSummon(TrackEntry trackEntry, Spine.Event e) {
		// The caster's AnimationState raises events from every animation, so only the summon event
		// during the casting animation triggers a summon.
		if (_summonEventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation)) {
			return;
		}
		Summoning ();
	}

	/// <summary>
	/// Amount copies of Prefab spawn per summon, and an Amount of 0 spawns none; AttributeSetter,
	/// when set, receives the minion and the caster.
	/// </summary>
	[System.Serializable]
	public class MinionPrefab {
		public GameObject Prefab;
		[Range(0, 10)]
		public int Amount = 1;
		public BaseMinionAttributeSetter AttributeSetter;
	}

}
}
