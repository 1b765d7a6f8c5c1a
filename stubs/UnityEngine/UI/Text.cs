// Stand-in for the Unity engine (UnityEngine.UI): text label (holds its string, draws nothing)
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string _text = "";

        public string text { get { return _text; } set { _text = value ?? ""; } }
    }
}
