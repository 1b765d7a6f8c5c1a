/*
 * Steers an actor through a list of colliders, one at a time, running toward the transform of the
 * current one. Enter picks the first entry through NextPoint, and Execute moves toward the current
 * point, or advances when there is none. Once the index passes the end of the list, NextPoint
 * resets the fields and hands the machine back to its default state. Items must be assigned before
 * the state is entered; Exit clears it and resets the index.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.StateMachine;

namespace Framework.Character
{
    public class ActorLootState : State<Actor>
    {
        private Transform _currentPoint = null;

        /// <summary>
        /// -1 means no entry is selected yet. NextPoint increments before it reads, so its first
        /// call selects index 0.
        /// </summary>
        private int _currentIndex = -1;

        public ActorLootState() : base()
        {
        }

        public bool IsLooting { get; set; }

        public List<Collider2D> Items { get; set; }

        public override void Enter()
        {
            base.Enter();
            // Items must already be non-null here, because NextPoint reads Items.Count straight
            // away.
            NextPoint();
        }

        public override void Exit()
        {
            base.Exit();
            IsLooting = false;
            Items = null;
            _currentIndex = -1;
            machine.AnimationEngine.ChangeAnimation("idle", true);
        }

        public override void Execute()
        {
            base.Execute();
            if (_currentPoint != null)
            {
                machine.AnimationEngine.ChangeAnimation("run", true);
                machine.MovementEngine.MoveTo(_currentPoint.position);
                if (machine.CachedTransform.position == _currentPoint.position)
                {
                    machine.AnimationEngine.ChangeAnimation("idle", true);
                    return;
                }
            }
            else
            {
                // The point is null only when the selected entry in Items was null, so calling
                // NextPoint here skips such entries at one per frame.
                NextPoint();
            }
        }

        public void NextPoint()
        {
            _currentIndex++;
            // Example: with 3 items, successive calls select indices 0, 1 and 2. The fourth call
            // reaches 3, clears the selection and calls BackToDefaultState.
            if (_currentIndex >= Items.Count)
            {
                _currentIndex = -1;
                IsLooting = false;
                _currentPoint = null;
                machine.BackToDefaultState();
                return;
            }

            Collider2D item = Items[_currentIndex];
            if (item != null)
            {
                _currentPoint = item.transform;
            }
            else
            {
                _currentPoint = null;
                machine.AnimationEngine.ChangeAnimation("idle", true);
            }
        }
    }
}
