/*
 * Base for components that apply per-skill level upgrades to the Actor found in Awake; SetLevel
 * records the level, then calls the subclass's OnSetUpgrade.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Attributes
{
    public abstract class BaseLevelUpgrader : MonoBehaviour
    {
        protected Actor Actor { get; private set; }

        //For now
        int[] _levelSkills = new int[6];

        protected virtual void Awake()
        {
            Actor = GetComponent<Actor>();
        }

        public virtual void SetLevel(int skillId, int level)
        {
            // The array holds 6 entries, so skillId must be 0 to 5; any other id throws here
            // before OnSetUpgrade runs.
            _levelSkills[skillId] = level;
            OnSetUpgrade(skillId, level);
        }
    
        public abstract void OnSetUpgrade(int skillId, int level);

        public virtual float ConvertPercentageToAttributeValue(float percentage)
        {
            // Turns a multiplier into an added fraction: 1.25 becomes 0.25.
            return percentage - 1f;
        }
    }
}
