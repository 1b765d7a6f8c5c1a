/*
 * A timed tapping challenge. Begin broadcasts "qte" with this id and true, and End broadcasts
 * false; QuickTimeEventUI uses these to start and stop its task runner. While the task is running,
 * each tap is counted. Reaching _requiredTap taps invokes _succeed, elapsed time reaching
 * _duration invokes _failed, and either one completes the task.
 */
using UnityEngine;
using UnityEngine.Events;
using Lean.Touch;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;

namespace Framework.Tasks {
  public class QuickTimeEventTask : Task {
    [SerializeField] private int _id;
    [SerializeField, Range(1, 100)] private int _requiredTap = 25;
    [SerializeField] private float _duration;

    [SerializeField] private UnityEvent _succeed;
    [SerializeField] private UnityEvent _failed;

    private int _tapCount;
    private float _timer;

    private void OnEnable() {
      LeanTouch.OnFingerTap += OnFingerTap;
    }

    private void OnDisable() {
      LeanTouch.OnFingerTap -= OnFingerTap;
    }

    public override void Begin() {
      base.Begin();
      Messenger.Broadcast<int, bool>("qte", _id, true);
      _tapCount = 0;
      _timer = 0;
    }

    public override void End() {
      base.End();
      Messenger.Broadcast<int, bool>("qte", _id, false);
    }

    public override void Run() {
      base.Run();

      _timer += Time.deltaTime;
      if (_timer >= _duration) {
        _timer = 0;
        _failed?.Invoke();
        IsCompleted = true;
      }

      if (_tapCount >= _requiredTap) {
        _succeed?.Invoke();
        IsCompleted = true;
      }
    }

    private void OnFingerTap(LeanFinger finger) {
      if (!IsRunning) {
        return;
      }
      _tapCount++;
    }
  }
}
