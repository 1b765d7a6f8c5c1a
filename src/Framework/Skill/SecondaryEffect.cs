/*
 * Area effect that, once Activate is called, waits _delay seconds (or none), spawns an optional
 * visual, hits Actors on _affectLayer within _radius, then despawns itself to the pool. Each Actor
 * hit takes damage from the DamageDealer on behalf of Owner with SourceSkillId, and receives the
 * configured statuses. A "hzero" message applies the effect at once and cancels any pending delay.
 */
using UnityEngine;
using Framework.Character;
using Framework.Attributes;
using TelraNor.Attributes;
using TelraNor.Extensions;
using Framework.Damage;
using TelraNor.Util;
using TelraNor.EventSystem;
namespace Framework.Skill {
public class SecondaryEffect : MonoBehaviour
{
	[SerializeField]
	private GameObject _effect;
	[SerializeField]
	private float _radius;
	[SerializeField]
	private LayerMask _affectLayer;
	[SerializeField]
	private int _targetNumber;
	[SerializeField]
	private float _delay;
	[SerializeField]
	private DamageDealer _damageDealer;
	[SerializeField]
	private GameObject[] _statuses;

	private Transform _trans;
	private Collider2D[] _targets;
	private float _delayTimer;
	private bool _startDelay;
	private int _sourceSkillId;

	private bool _activate;
	private bool _explode;

	public  AttributeGroup Attributes { get; set; }
	public Actor Owner { get; set; }

	public LayerMask AffectLayer {
		get { return _affectLayer; }
		set { _affectLayer = value; }
	}

	public int TargetNumber {
		get { return _targetNumber; }
		set { _targetNumber = value; }
	}

	public GameObject[] Statuses {
		get { return _statuses; }
	}

	public DamageDealer DamageDealer {
		get { return _damageDealer; }
	}

	public int SourceSkillId {
		get { return _sourceSkillId; }
		set { _sourceSkillId = value; }
	}

	private void OnEnable(){
		Messenger.AddListener<int>("hzero", OnHealthZero);
	}

	private void OnDisable(){
		Messenger.RemoveListener<int>("hzero", OnHealthZero);
	}


	private void OnHealthZero(int id){
		Debug.Log ("Bomb " + _trans.parent.gameObject.name);
		// Clearing the flag stops Update from calling ApplyEffect a second time when the timer
		// would have run out.
		_startDelay = false;
		ApplyEffect ();
	}

	private void Awake()
	{
		_trans = transform;
		if (_damageDealer == null) {
			_damageDealer = GetComponent<DamageDealer> ();
		}
		// The buffer size caps how many colliders one explosion can hit, since
		// OverlapCircleNonAlloc never writes past it; with _targetNumber 3 and five colliders in
		// range, only three are processed. Changing TargetNumber after Awake does not resize it.
		_targets = new Collider2D[_targetNumber];
	}

	private void Update()
	{
		if (_startDelay) {
			_delayTimer += Time.deltaTime;
			// Time.deltaTime accumulates each frame; with _delay 0.5 at 60 fps the effect fires
			// after about 30 frames.
			if (_delayTimer >= _delay) {
				_startDelay = false;
				_delayTimer = 0;
				ApplyEffect ();
			}
		}
	}

	public void Activate()
	{
		_explode = false;
		_activate = true;
		_delayTimer = 0;
		if (_delay <= 0) {
			_startDelay = false;
			ApplyEffect ();
		}  else {
			_startDelay = true;
		}
	}

	private void ApplyEffect()
	{
		_explode = true;
		if (_effect != null) {
			PoolFactory.Spawn( _effect, transform.position, Quaternion.identity );
		}

		// number is how many slots this call filled; entries past it can still hold colliders from
		// an earlier explosion, so only the first number are read.
		var number = Physics2D.OverlapCircleNonAlloc (transform.position, _radius, _targets, _affectLayer);
		if ( number > 0 )
		{
			for( int i = 0; i < number; i++ )
			{
				var target = _targets[i];
				if (target == null) {
					continue;
				}
				Actor targetActor = target.GetComponent<Actor>();
				if (targetActor == null) {
					continue;
				}
				if( _damageDealer != null )
				{
					_damageDealer.DealDamage( Owner, targetActor, SourceSkillId );
				}

				if( targetActor.StatusEngine != null && _statuses != null )
				{
					targetActor.StatusEngine.AddStatuses( gameObject, GetInstanceID(), _statuses );
				}
			}

		}

		// Despawning ends the effect, so each activation applies it once, and a reused pooled
		// object needs Activate again.
		PoolFactory.Despawn( gameObject );
	}
}
}
