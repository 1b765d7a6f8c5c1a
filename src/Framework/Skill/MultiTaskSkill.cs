/*
 * Runs the TaskRunner on this GameObject as the skill's body. Casting starts the tasks, and the
 * runner's completion ends execution. Reset, Stop and OnExit all stop the runner; Stop also
 * notifies each IStopHandler collected at Awake. The completion handler is attached in Awake and
 * removed in OnDestroy, so it stays attached while the component is disabled.
 */
using UnityEngine;

using TelraNor.TaskManagement;

using Framework.Tasks;

namespace Framework.Skill
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(TaskRunner))]
    public class MultiTaskSkill : BaseSkill
    {
        private TaskRunner _taskRunner;
        private IStopHandler[] _stopHandlers;

        public TelraNor.TaskManagement.Task CurrentTask { get { return _taskRunner.CurrentTask; } }
        public TelraNor.TaskManagement.Task[] Tasks { get { return _taskRunner.Tasks; } }

        protected override void Awake()
        {
            base.Awake();
            _taskRunner = GetComponent<TaskRunner>();

            // Collected once in Awake from active children, this object included; handlers added
            // later are not notified.
            _stopHandlers = GetComponentsInChildren<IStopHandler>();
            _taskRunner.OnComplete += OnComplete;
        }

        private void OnDestroy()
        {
            _taskRunner.OnComplete -= OnComplete;
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            // A runner that is already running is left alone rather than restarted.
            if (_taskRunner != null && !_taskRunner.IsRunning)
            {
                _taskRunner.RunTask();
            }
        }

        public override void Reset()
        {
            base.Reset();
            _taskRunner.StopTask();
        }

        public override void Stop()
        {
            base.Stop();
            _taskRunner.StopTask();

            if (_stopHandlers != null)
            {
                foreach (var handler in _stopHandlers)
                {
                    handler.OnStop();
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            _taskRunner.StopTask();
        }

        private void OnComplete()
        {
            IsExecuting = false;
        }
    }
}
