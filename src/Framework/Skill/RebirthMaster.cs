/*
 * Counts _duration seconds after being enabled, then calls every registered minion back to this
 * actor's position through ActorRebirthState. Once every live minion reports ReachTarget, it
 * spawns _rebirthPrefab here with a copy of AttributeGroup, splits the copy's hp among the minions
 * and zeroes its own health. AddMinion fills the minion list and disabling empties it, while
 * OnEnable restarts the timer and the ritual flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Attributes;
using Framework.Character;

namespace Framework.Skill
{
    public class RebirthMaster : MonoBehaviour
    {
        [SerializeField]
        private GameObject _rebirthPrefab;
        [SerializeField]
        private float _duration;

        public AttributeGroup AttributeGroup { get; set; }

        private Actor _actor;
        private float _timer;
        private bool _ritual;
        private List<RebirthMinion> _rebirthMinions;

        private void Awake()
        {
            _actor = GetComponent<Actor>();
            _rebirthMinions = new List<RebirthMinion>(5);
        }

        public void AddMinion(RebirthMinion minion)
        {
            _rebirthMinions.Add(minion);
        }

        public void OnEnable()
        {
            _ritual = false;
            _timer = 0;
        }

        void OnDisable()
        {
            _rebirthMinions.Clear();
        }

        public void Rebirth()
        {
            _ritual = true;
            // The loop walks backward so that RemoveAt can drop entries without a live minion and
            // no index is skipped. The position is set before ChangeState, so the new state moves
            // toward this spot.
            for (int i = _rebirthMinions.Count - 1; i >= 0; --i)
            {
                var minion = _rebirthMinions[i];
                if (minion != null && minion.Minion != null)
                {
                    minion.Minion.GetState<ActorRebirthState>().RebirthPosition = _actor.CachedTransform.position;
                    minion.Minion.ChangeState<ActorRebirthState>();
                }
                else
                {
                    _rebirthMinions.RemoveAt(i);
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (_actor.Die)
            {
                return;
            }

            if (!_ritual)
            {
                _timer += Time.deltaTime;
                if (_timer >= _duration)
                {
                    Rebirth();
                }
            }
            else
            {
                // Minions gone since Rebirth are treated as arrived, and an empty list finishes on
                // the first ritual frame.
                var finish = true;
                for (int i = 0; i < _rebirthMinions.Count; ++i)
                {
                    var minion = _rebirthMinions[i];
                    if (minion != null && minion.Minion)
                    {
                        if (!minion.Minion.GetState<ActorRebirthState>().ReachTarget)
                        {
                            finish = false;
                            break;
                        }
                    }
                }

                if (finish)
                {
                    var rebirth = PoolFactory.Spawn<AttributeGroup>(_rebirthPrefab, _actor.CachedTransform.position, Quaternion.identity);
                    rebirth.Copy(AttributeGroup);

                    // Divides HP amongs minions
                    var hp = rebirth.GetAttributeBaseValue("hp");
                    // The divisor is the list size, not the count of arrived minions. For example,
                    // hp 1000 with 4 entries gives 250, and 0 entries keeps 1000.
                    rebirth.SetBaseValue("hp", hp / Mathf.Max(1, _rebirthMinions.Count), true);

                    _actor.Health.CurrentHealth = 0;
                }
            }
        }
    }
}
