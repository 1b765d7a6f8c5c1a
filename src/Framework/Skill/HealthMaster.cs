/*
 * On cast, broadcasts "hchange" for the master of the Minion found above this component, using
 * `_percentage` of the master's max health, then ends at once. A minion with no master produces no
 * message.
 */
using UnityEngine;

using TelraNor.EventSystem;

namespace Framework.Skill
{
    public class HealthMaster : BaseSkill
    {
        [SerializeField] [Range(0, 1)] private float _percentage;

        private Character.Minion _minion;

        protected override void Awake()
        {
            base.Awake();
            // Looked up once in the parent hierarchy, so OnCasting needs a Minion on this object
            // or a parent.
            _minion = GetComponentInParent<Character.Minion>();
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            var mater = _minion.Master;
            if (mater != null)
            {
                // For example, `_percentage` 0.25 with a max health of 400 sends 100.
                Messenger.Broadcast("hchange", mater.gameObject.GetInstanceID(), _percentage * mater.Health.MaxHealth);
            }

            // Single-shot: execution ends in the same step as the cast.
            IsExecuting = false;
        }
    }
}
