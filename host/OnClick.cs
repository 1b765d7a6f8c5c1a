// Host stand-in for a button's inspector-set On Click entry (the engine's persistent call): a target and a
// method name that are copied with the prefab, the call added to the clone's button when it wakes, before the
// listeners the code adds.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public class OnClick : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => target.GetType().GetMethod(method).Invoke(target, null));
        }

        /// <summary>A button under parent, named name, whose click calls target's method.</summary>
        public static Button Under(Component parent, string name, MonoBehaviour target, string method)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            Button button = go.AddComponent<Button>();
            OnClick click = go.AddComponent<OnClick>();
            click.target = target;
            click.method = method;
            return button;
        }
    }
}
