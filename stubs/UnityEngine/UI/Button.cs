// Stand-in for the Unity engine (UnityEngine.UI): selectable element and push button
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool _interactable = true;

        public bool interactable { get { return _interactable; } set { _interactable = value; } }
    }

    /// <summary>
    /// Unlike Unity's, this Button handles no click; onClick.Invoke() alone fires it.
    /// </summary>
    public class Button : Selectable
    {
        [SerializeField]
        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }

        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
