/*
 * Component holding a named value that subclasses may set but that the setter always clamps to the
 * range 0 to 1.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.UAI
{
    public class ActorAttribute : MonoBehaviour
    {
        private float _value;
        public float Value
        {
            get { return _value; }
            protected set { _value = Mathf.Clamp(value, 0, 1f); }
        }

        private string _name;
        public string Name { get { return _name; } }

        void Awake()
        {
        }
    } 
}
