/*
 * Defines the health contract shared by Health, HealthDuration and HealthHit, which HealthBar
 * reads through CurrentHealthPercentage.
 */
using UnityEngine;

namespace Framework.Character {
    /// <summary>
    /// Abstract class that contains health
    /// </summary>
    public abstract class IHealth : MonoBehaviour {
        /// <summary>
        /// Health and HealthHit send their zero and full messages only after this is set to true.
        /// </summary>
        public bool Initialized { get; set; }

        public abstract float CurrentHealth { get; set; }
        public abstract float MaxHealth { get; set; }
        public abstract bool Invincible { get; set; }
        public abstract float CurrentHealthPercentage { get; }
    }
}
