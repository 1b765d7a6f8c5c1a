/*
 * Counts hits on the object it is attached to. Every "endwave" message resets the count to zero,
 * and so does disabling the component, which also unsubscribes it.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraNor.EventSystem;

namespace Framework.Tasks
{
    public class AttackCounter : MonoBehaviour
    {
        public int Count { get; set; }

        private void OnEnable()
        {
            Messenger.AddListener<List<GameObject>>("endwave", OnEndWave);
        }

        private void OnDisable()
        {
            Reset();
            Messenger.RemoveListener<List<GameObject>>("endwave", OnEndWave);
        }

        public void IncreaseCount()
        {
            // Count has no upper bound here; callers compare it and reset it.
            ++Count;
        }

        public void Reset()
        {
            Count = 0;
        }

        private void OnEndWave(List<GameObject> heroes)
        {
            Reset();
        }
    }
}
