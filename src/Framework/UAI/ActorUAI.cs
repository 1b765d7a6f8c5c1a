/*
 * Builds a utility AI from the serialized brain and runs it each frame while the actor has AI
 * enabled, passing itself in as the provider of a context that wraps the actor.
 */
using UnityEngine;
using UtilityAI;
using Framework.Character;

namespace Framework.UAI
{
    public class ActorUAI : MonoBehaviour, IContextProvider, IBrainProvider
    {
        [SerializeField]
        private Brain _brain;

        private UtilityAI.AI _ai;
        private ActorContext _context;

        private Actor _actor;

        public Brain Brain { get { return _brain; } }

        void Awake()
        {
            _ai = new UtilityAI.AI(_brain);
            // Expects an Actor on the same object; Update reads it every frame.
            _actor = GetComponent<Actor>();
            _context = new ActorContext()
            {
                Actor = _actor,
            };
        }

        void Update()
        {
            if (_actor.EnableAI)
            {
                _ai.Process(this);
            }
        }

        public IContext GetContext()
        {
            return _context;
        }
    }
}
