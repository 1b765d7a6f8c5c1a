using UnityEngine;

namespace Obreria
{
    /// <summary>
    /// A dot on the wheel rim: the wheel ticks each time a dot passes the pointer.
    /// </summary>
    public class DotForSound : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            LuckyCircle.Instance.HitStart(GetComponent<SpriteRenderer>());
        }
    }
}
