// Stand-in for the Unity engine (UnityEngine.UI): text input field (holds its text)
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField]
        private string _text = "";

        public string text { get { return _text; } set { _text = value ?? ""; } }
    }
}
