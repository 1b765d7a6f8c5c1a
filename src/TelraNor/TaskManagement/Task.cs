using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.TaskManagement
{
    /// <summary>
    /// One step of a TaskRunner: Begin, then Run every frame until IsCompleted, then End. The
    /// tasks on the child objects of a task are its parallel tasks: they begin after its Begin
    /// when WaitForParallelTasksCompletions is set, and the task then lasts until they have all
    /// stopped; with CompleteWhenAllChildrenStop it also completes at that moment.
    /// </summary>
    public abstract class Task : MonoBehaviour
    {
        private Task[] _children;
        private readonly List<Task> _runningChildren = new List<Task>();

        public bool IsCompleted { get; set; }

        public bool IsRunning { get; private set; }

        public bool Ignore { get; set; }

        public bool WaitForParallelTasksCompletions { get; set; }

        public bool CompleteWhenAllChildrenStop { get; set; }

        internal bool IsDone
        {
            get { return IsCompleted && _runningChildren.Count == 0; }
        }

        protected virtual void Awake()
        {
        }

        public virtual void Begin()
        {
        }

        public virtual void Run()
        {
        }

        public virtual void End()
        {
        }

        /// <summary>
        /// Called when the runner is stopped before this task has finished, so the task can jump
        /// to the state it would have left behind.
        /// </summary>
        public virtual void Interrupt()
        {
        }

        internal static Task[] Collect(Transform parent)
        {
            var tasks = new List<Task>();
            for (int i = 0; i < parent.childCount; i++)
            {
                tasks.AddRange(parent.GetChild(i).GetComponents<Task>());
            }
            return tasks.ToArray();
        }

        internal void BeginTask()
        {
            IsCompleted = false;
            IsRunning = true;
            Begin();

            if (WaitForParallelTasksCompletions && IsRunning)
            {
                if (_children == null)
                {
                    _children = GetComponent<TaskRunner>() != null ? new Task[0] : Collect(transform);
                }

                foreach (Task child in _children)
                {
                    if (!child.Ignore)
                    {
                        child.BeginTask();
                        _runningChildren.Add(child);
                    }
                }
                StopDoneChildren();
            }
        }

        internal void Tick()
        {
            if (!IsCompleted)
            {
                Run();
            }

            foreach (Task child in _runningChildren.ToArray())
            {
                if (!child.IsDone)
                {
                    child.Tick();
                }
            }
            StopDoneChildren();
        }

        private void StopDoneChildren()
        {
            if (_runningChildren.Count == 0)
            {
                return;
            }

            foreach (Task child in _runningChildren.ToArray())
            {
                if (child.IsDone)
                {
                    child.EndTask();
                    _runningChildren.Remove(child);
                }
            }

            if (_runningChildren.Count == 0 && CompleteWhenAllChildrenStop)
            {
                IsCompleted = true;
            }
        }

        internal void EndTask()
        {
            foreach (Task child in _runningChildren.ToArray())
            {
                child.EndTask();
            }
            _runningChildren.Clear();

            End();
            IsRunning = false;
        }
    }
}
