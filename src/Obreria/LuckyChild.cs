/*
 * A wheel segment that, when a 2D trigger enters it, sets the wheel's SelectedReward to its own
 * sibling index.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

namespace Obreria{
    public class LuckyChild : MonoBehaviour {

        public DotForSound[] pointCollider;
        private int myIndex;

        void Start () {

            myIndex = transform.GetSiblingIndex();
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            LuckyCircle.Instance.SelectedReward = transform.GetSiblingIndex();
        }
    }
}
