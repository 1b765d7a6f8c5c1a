// Stand-in for UtilityAI: the options an AI chooses between.
using UnityEngine;

namespace UtilityAI
{
    [CreateAssetMenu(fileName = "Brain", menuName = "UtilityAI/Brain")]
    public class Brain : ScriptableObject
    {
        [SerializeField]
        private Action[] _options;

        public Action[] Options
        {
            get { return _options; }
        }
    }
}
