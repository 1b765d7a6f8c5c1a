using UnityEngine;

namespace TelraNor.StateMachine
{
    /// <summary>
    /// A state is a component beside its MachineBehaviour. Initialize runs once before the first
    /// Enter; Execute runs every frame while the state is current.
    /// </summary>
    public abstract class State : MonoBehaviour
    {
        public virtual void Initialize()
        {
        }

        public virtual void Enter()
        {
        }

        public virtual void Execute()
        {
        }

        public virtual void Exit()
        {
        }

        public virtual void TriggerEnterEvent2D(Collider2D collider)
        {
        }

        public virtual void TriggerStayEvent2D(Collider2D collider)
        {
        }

        public virtual void TriggerExitEvent2D(Collider2D collider)
        {
        }
    }
}
