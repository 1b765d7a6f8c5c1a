// Stand-in for the Unity engine (UnityEngine.EventSystems): event system (no UI raycasts: nothing is drawn)
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem _current;

        /// <summary>The enabled event system; one is made when the scene has none, as every UI scene has one.</summary>
        public static EventSystem current
        {
            get
            {
                if (_current == null)
                {
                    _current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return _current;
            }
        }

        private void OnEnable()
        {
            _current = this;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }
}
