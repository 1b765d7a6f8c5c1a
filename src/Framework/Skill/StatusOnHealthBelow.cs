/*
 * Adds the configured status prefabs to the parent Actor's status engine on the first frame health
 * is at or below _threshold. This GameObject and its instance id are passed as the source. _active
 * limits this to once per enable, and OnEnable rearms it.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    public class StatusOnHealthBelow : MonoBehaviour
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _threshold;

        [SerializeField]
        private GameObject[] _statuses;

        private Actor _actor;
        private bool _active;

        void Awake()
        {
            _actor = GetComponentInParent<Actor>();
        }

        void OnEnable()
        {
            _active = false;
        }

        void Update()
        {
            if (!_active && _actor.Health.CurrentHealthPercentage <= _threshold)
            {
                _active = true;
                _actor.StatusEngine.AddStatuses(gameObject, gameObject.GetInstanceID(), _statuses);
            }
        }
    }
}
