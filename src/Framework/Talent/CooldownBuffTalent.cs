/*
 * After every _cooldown seconds of accumulated Run time, gives the status to each player whose
 * health percentage is at or below the configured fraction.
 */
using UnityEngine;

namespace Framework.Talent
{
    public class CooldownBuffTalent : BaseTalent
    {
        [SerializeField]
        private float _cooldown;

        [SerializeField]
        private GameObject _status;

        [SerializeField]
        [Range(0, 1)]
        private float _healthBelowPercentage;

        private float _timer;

        public override void Run()
        {
            base.Run();
            _timer += Time.deltaTime;
            if (_timer >= _cooldown)
            {
                // Resetting to zero discards the overshoot. With cooldown 5 and 0.4 s frames, the
                // status is handed out at 5.2 s, then at 10.4 s.
                _timer = 0;
                foreach (var item in Players)
                {   
                    if (item.Health.CurrentHealthPercentage <= _healthBelowPercentage)
                    {
                        item.StatusEngine.AddStatus(this.gameObject, gameObject.GetInstanceID(), _status, true);
                    }
                }
            }
        }
    }
}
