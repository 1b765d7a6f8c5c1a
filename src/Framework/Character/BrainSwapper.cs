/*
 * Holds a BrainData entry, which pairs an integer Id with a MachineBrain, and an Actor reference
 * field.
 */
using UnityEngine;
using TelraNor.AI;

namespace Framework.Character
{
    public class BrainSwapper : MonoBehaviour
    {
        [SerializeField]
        private BrainData _brains;
        private Actor _actor;

        public BrainSwapper() : base()
        {
        }

        private void Awake()
        {
            
        }

        private class BrainData
        {
            public int Id;

            public MachineBrain Brain;
        }
    }
}
