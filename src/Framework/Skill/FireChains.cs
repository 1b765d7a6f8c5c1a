/*
 * Links the caster to each summoned minion with a chain and periodically damages enemies that
 * cross the chains. The summon skill's minion events add and remove chains in a dictionary keyed
 * by minion instance ID. While the skill executes, each damage period runs a linecast along every
 * chain and deals damage to each `Actor` it hits. An aura on the caster is shown while at least
 * one chain exists, and each minion gets its own aura. When the caster dies ("hzero"), every chain
 * is released and the caster aura is hidden.
 */
using System.Collections.Generic;
using TelraNor.EventSystem;
using TelraNor.Util;
using Framework.Damage;
using UnityEngine;
using Framework.Character;

namespace Framework.Skill
{
    public class FireChains : BaseSkill
    {
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField] private Summon _summonSkill;
        [SerializeField] private Transform _chainConnect;
        [SerializeField] private GameObject _fireAuraPrefab;
        [SerializeField] private GameObject _chainsPrefab;
        [SerializeField, Range(1, 10)] private float _radius = 2;
        [SerializeField, Range(1, 30)] private int _targetNumber = 10;
        [SerializeField, Range(0, 10)] private float _damagePeriod = 1f;
        /// <summary>
        /// Its capacity comes from the summon limit; it is only allocated when the skill is
        /// unlocked.
        /// </summary>
        private Dictionary<int, Chains> _chainDict;
        /// <summary>
        /// The buffer size caps how many enemies one linecast can report; `LinecastNonAlloc` drops
        /// any further hits.
        /// </summary>
        private RaycastHit2D[] _hits;
        private float _timer = 0f;
        private GameObject _auraEffect;

        public FireChains()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Events are subscribed only for unlocked skills, and `OnDisable` applies the same
            // check when unsubscribing.
            if (!IsLocked)
            {
                _summonSkill.OnSummonMinionEvent += OnSummonMinion;
                _summonSkill.OnMinionDieEvent += OnMinionDie;
                Messenger.AddListener<int>("hzero", OnCasterDie);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (!IsLocked)
            {
                _summonSkill.OnSummonMinionEvent -= OnSummonMinion;
                _summonSkill.OnMinionDieEvent -= OnMinionDie;
                Messenger.RemoveListener<int>("hzero", OnCasterDie);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (!IsLocked)
            {
                _chainDict = new Dictionary<int, Chains>(_summonSkill.LimitMinionNumber);
                _hits = new RaycastHit2D[_targetNumber];
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            _timer += Time.deltaTime;
            // The timer is reset to zero rather than reduced by the period, so overshoot is lost.
            // With a period of 1 and frames of 0.4, ticks happen at 1.2, 2.4 and so on.
            if (_timer >= _damagePeriod)
            {
                _timer = 0f;
                foreach (var chain in _chainDict.Values)
                {
                    // The return value is the number of hits written into `_hits`, never more than
                    // its length.
                    int isHit = Physics2D.LinecastNonAlloc(chain.StartPosition, chain.EndPosition, _hits,
                        Caster.EnemyLayerMask);
                    if (isHit > 0)
                    {
                        for (int i = 0; i < isHit; i++)
                        {
                            RaycastHit2D hit = _hits[i];
                            // The implicit bool of `RaycastHit2D` is true only when something was
                            // hit.
                            if (hit && hit.collider != null)
                            {
                                Actor enemy = hit.collider.GetComponent<Actor>();
                                if (enemy != null)
                                {
                                    // An enemy crossing two chains is damaged once per chain on
                                    // each tick.
                                    _damageDealer.DealDamage(Caster, enemy, Id);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void OnSummonMinion(Actor minion)
        {
            // A repeated summon event for a minion that is already chained is ignored.
            if (IsLocked || _chainDict.ContainsKey(minion.GetInstanceID()))
                return;

            // The first chain turns on the caster aura, spawning it once and reactivating it on
            // later uses.
            if (_chainDict.Count == 0 && _fireAuraPrefab != null)
            {
                if (_auraEffect == null)
                {
                    _auraEffect = PoolFactory.Spawn(_fireAuraPrefab, _chainConnect);
                }
                else
                {
                    _auraEffect.SetActive(true);
                }
            }

            Chains fireChain = PoolFactory.Spawn<Chains>(_chainsPrefab, Vector3.zero, Quaternion.identity);
            // Precondition: the minion's graphic must have a child named "FireChain"; both the
            // chain end and the minion aura attach to it.
            Transform minionChainConnect = minion.GraphicTransform.Find("FireChain");
            fireChain.Connect(_chainConnect, minionChainConnect);
            if (_fireAuraPrefab != null)
            {
                PoolFactory.Spawn(_fireAuraPrefab, minionChainConnect);
            }

            // The entry is added last, so the count check above still saw the dictionary before
            // this minion.
            _chainDict.Add(minion.GetInstanceID(), fireChain);
        }

        private void OnMinionDie(Actor minion)
        {
            if (IsLocked || !_chainDict.ContainsKey(minion.GetInstanceID()))
                return;

            //Remove Aura
            Transform minionChainConnect = minion.GraphicTransform.Find("FireChain");
            // Assumes the aura is the first child of FireChain. It is spawned only when an aura
            // prefab is set.
            if (_fireAuraPrefab != null)
            {
                PoolFactory.Despawn(minionChainConnect.GetChild(0));
            }

            //Remove Chain
            Chains fireChain = _chainDict[minion.GetInstanceID()];
            if (fireChain != null)
            {
                PoolFactory.Despawn(fireChain.gameObject);
            }
            // The entry is removed after despawning so that the count check below reflects the
            // remaining chains.
            _chainDict.Remove(minion.GetInstanceID());

            //Remove Boss Aura
            if (_chainDict.Count == 0 && _auraEffect != null)
            {
                // _auraEffect is null when there is no aura prefab.
                _auraEffect.SetActive(false);
            }
        }

        private void OnCasterDie(int id)
        {
            // The id is compared with the caster's GameObject instance ID, not the `Actor`
            // component's.
            if (IsLocked || Caster.gameObject.GetInstanceID() != id)
                return;

            foreach (var fireChain in _chainDict.Values)
            {
                if (fireChain != null)
                {
                    PoolFactory.Despawn(fireChain.gameObject);
                }
            }

            // Only the chains and the caster aura are released here; once the dictionary is empty,
            // later `OnMinionDie` calls for these minions return early.
            _chainDict.Clear();
            if (_auraEffect != null)
            {
                _auraEffect.SetActive(false);
            }
        }
    }
}
