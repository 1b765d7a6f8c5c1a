/*
 * Tracks press state from the pointer-down and pointer-up events and turns it into a callback that
 * Update invokes once per frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TelraNor.UI
{
    /// <summary>
    /// Invokes OnHold every frame while the pointer is held down on this object.
    /// </summary>
    public class HoldEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private UnityEvent _onHold = new UnityEvent();

        public bool IsHolding { get; private set; }

        public UnityEvent OnHold
        {
            get { return _onHold; }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            IsHolding = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            IsHolding = false;
        }

        private void Update()
        {
            if (IsHolding)
            {
                _onHold.Invoke();
            }
        }

        /// <summary>
        /// Without this, enabling the object again would resume OnHold even though the press that
        /// set IsHolding may have ended while it was disabled.
        /// </summary>
        private void OnDisable()
        {
            IsHolding = false;
        }
    }
}
