/*
 * An index into Tasks marks the current task and _isRunning gates Update. A task's Begin or Run
 * may call StopTask, so both Update and BeginTasks recheck that flag after calling into a task and
 * before advancing.
 */
using System;
using UnityEngine;

namespace TelraNor.TaskManagement
{
    /// <summary>
    /// Runs the tasks on its child objects one after another, skipping ignored ones, and raises
    /// OnComplete after the last. A task that completes in Begin hands over in the same frame.
    /// StopTask interrupts the current task and every task not yet run.
    /// </summary>
    public class TaskRunner : MonoBehaviour
    {
        private Task[] _tasks;
        private int _index;
        private bool _isRunning;

        public event Action OnComplete;

        public Task[] Tasks
        {
            get
            {
                if (_tasks == null)
                {
                    _tasks = Task.Collect(transform);
                }
                return _tasks;
            }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
        }

        public Task CurrentTask
        {
            // Null whenever the runner is stopped, which also covers a finished run where _index
            // equals Tasks.Length.
            get { return _isRunning ? Tasks[_index] : null; }
        }

        public void RunTask()
        {
            // Restarting first interrupts and ends the tasks of any run in progress before the
            // first task begins again.
            StopTask();
            _isRunning = true;
            _index = 0;
            BeginTasks();
        }

        public void StopTask()
        {
            if (!_isRunning)
            {
                return;
            }

            _isRunning = false;
            // Only the current and not-yet-run tasks are touched; ignored tasks that never began
            // are skipped, and Interrupt runs on the rest before EndTask.
            for (int i = _index; i < Tasks.Length; i++)
            {
                Task task = Tasks[i];
                if (task.Ignore && !task.IsRunning)
                {
                    continue;
                }

                task.Interrupt();
                if (task.IsRunning)
                {
                    task.EndTask();
                }
            }
        }

        private void Update()
        {
            if (!_isRunning)
            {
                return;
            }

            Task task = Tasks[_index];
            task.Tick();
            // Tick may have stopped the runner, in which case StopTask has already ended this
            // task.
            if (_isRunning && task.IsDone)
            {
                task.EndTask();
                _index++;
                BeginTasks();
            }
        }

        private void BeginTasks()
        {
            for (; _index < Tasks.Length; _index++)
            {
                Task task = Tasks[_index];
                if (task.Ignore)
                {
                    continue;
                }

                task.BeginTask();
                // Returning leaves the task current for Update; with tasks A done in Begin, B
                // ignored and C, one call ends A, skips B and leaves C current.
                if (!_isRunning || !task.IsDone)
                {
                    return;
                }
                task.EndTask();
            }

            // Reached when no task remains, including an empty list, where RunTask raises
            // OnComplete at once.
            _isRunning = false;
            OnComplete?.Invoke();
        }
    }
}
