/*
 * Links a minion object to the Actor that owns it, settable from the inspector or from code.
 */
using UnityEngine;

namespace Framework.Character {
    /// <summary>
    /// Stands for minion
    /// </summary>
    public class Minion : MonoBehaviour {
        [SerializeField]
        private Actor _master;

        public Actor Master { get => _master; set => _master = value; }
    }
}
