/*
 * Task that completes once the frame time summed since Begin reaches the duration.
 */
using UnityEngine;
using TelraNor.TaskManagement;

namespace Framework.Tasks
{
    public class WaitForSecondsTask : Task
    {
        [SerializeField]
        [Range(0f, 100f)]
        private float _duration;

        private float _timer;

        public override void Begin()
        {
            base.Begin();
            _timer = 0f;
        }

        public override void Run()
        {
            base.Run();
            _timer += Time.deltaTime;
            // A duration of 0 completes on the first Run; 1.5 seconds at 0.02 per frame takes 75
            // frames.
            if (_timer >= _duration)
            {
                _timer = 0f;
                IsCompleted = true;
            }
        }
    }
}
