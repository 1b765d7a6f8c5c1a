/*
 * Applies a set of status prefabs, either to the caster or to every StatusEngine found in a circle
 * around this object, then completes in the same Begin. Awake fixes the query buffer and the layer
 * mask, and Begin uses both. BuffDuration lengthens the Duration on the BaseStatus components of
 * the objects in _statuses.
 */
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.TaskManagement;
using Framework.Character;
using Framework.Skill;
using Framework.Status;
using UnityEngine;

namespace Framework.Tasks
{
    public class BuffTask : SkillTask, IBuffDuration
    {
        [SerializeField, HideConditional("_selfBuff", false)] private int _targetNumber = 1;
        [SerializeField] private GameObject _effect;
        [SerializeField] private bool _selfBuff;
        [SerializeField, HideConditional("_selfBuff", false)] private bool _targetEnemy;
        [SerializeField] private float _radius;
        [SerializeField] private bool _usingTagFilter;
        [SerializeField, Tag] private string _tag;
        [SerializeField] private GameObject[] _statuses;
        [SerializeField] private LayerMask _targetMask;

        public GameObject[] Statuses
        {
            get { return _statuses; }
        }

        private Collider2D[] _targets;
        private float _timer;

        protected override void Awake()
        {
            base.Awake();
            if (!_selfBuff)
            {
                // Only area buffs need the query buffer; with _selfBuff set, _targets stays null
                // and Begin never touches it.
                _targets = new Collider2D[_targetNumber];
            }

            if (_targetEnemy)
            {
                // Buffing enemies replaces the serialized mask with the caster's enemy layers;
                // otherwise the caster's own layer is added to the inspector mask, so allies on
                // that layer are included.
                _targetMask = Caster.EnemyLayerMask;
            }
            else
            {
                _targetMask.AddLayer(Caster.gameObject.layer);
            }
        }

        public override void Begin()
        {
            base.Begin();

            if (_effect != null)
            {
                // The effect spawns at the caster's position in both modes.
                PoolFactory.Spawn(_effect, Caster.CachedTransform.position, Quaternion.identity);
            }

            if (_selfBuff)
            {
                // The task's gameObject and instance id are passed along with the statuses as
                // their source.
                Caster.StatusEngine.AddStatuses(gameObject, GetInstanceID(), Statuses);
            }
            else
            {
                for (var i = 0; i < _targets.Length; i++)
                {
                    _targets[i] = null;
                }

                // The circle is centered on this task's transform, not the caster's, and returns
                // at most _targetNumber colliders.
                var q = Physics2D.OverlapCircleNonAlloc(transform.position, _radius, _targets, _targetMask);
                if (q > 0)
                {
                    foreach (var col in _targets)
                    {
                        if (col != null)
                        {
                            // With the tag filter on, only colliders whose tag equals _tag receive
                            // statuses; colliders without a StatusEngine are skipped in both
                            // branches.
                            if (_usingTagFilter)
                            {
                                if (col.CompareTag(_tag))
                                {
                                    var status = col.GetComponent<StatusEngine>();
                                    if (status != null)
                                    {
                                        status.AddStatuses(gameObject, GetInstanceID(), Statuses);
                                    }
                                }
                            }
                            else
                            {
                                var status = col.GetComponent<StatusEngine>();
                                if (status != null)
                                {
                                    status.AddStatuses(gameObject, GetInstanceID(), Statuses);
                                }
                            }
                        }
                    }
                }
            }

            // Completes in Begin, so Run never does any work for this task.
            IsCompleted = true;
        }

        public void BuffDuration(float percentage)
        {
            foreach (var item in _statuses)
            {
                var bs = item.GetComponent<BaseStatus>();
                // Grows each Duration by the given fraction of itself: 4 s with 0.25 becomes 5 s,
                // and a second call makes it 6.25 s, because the change stays on the objects in
                // _statuses.
                bs.Duration += bs.Duration * percentage;
            }
        }
    }
}
