using UnityEngine;

namespace Obreria
{
    /// <summary>
    /// Settings of the lucky wheel, loaded once from Resources/FortuneWheelConfig.
    /// </summary>
    public class FortuneWheelConfig : ScriptableObject
    {
        private static FortuneWheelConfig _instance;

        public static FortuneWheelConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Resources.Load<FortuneWheelConfig>("FortuneWheelConfig");
                }
                return _instance;
            }
        }

        /// <summary>
        /// The wheel's prizes in wheel order; LuckyCircle.ReceiveBonus grants prize i for slot i.
        /// </summary>
        public string[] prizes =
        {
            "1000 coins", "35 gems", "2 upgrade materials", "1 blue special material", "10 ancient tokens",
            "1 gold special material", "2 upgrade materials", "20 soul stones", "3 energy", "300 soul stones",
            "hero 6", "1000 gems"
        };
        /// <summary>
        /// Full turns the wheel makes before it stops on the prize.
        /// </summary>
        public float speedMultiplier = 5f;
        public float duration = 5f;
        public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        public AudioClip tingSound;
    }
}
