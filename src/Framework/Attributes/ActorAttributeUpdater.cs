/*
 * Wires an actor's AttributeGroup to its movement engines, skills and health. Awake caches the
 * Actor and every BaseMovementEngine, and creates one PercentAdd cooldown modifier. Start then
 * clamps several attributes, hands that modifier to each skill, and subscribes callbacks for "hp",
 * "speed", "time cd" and "cd mod". AddListener fires each callback at once, so engines and
 * cooldowns get their current values during Start. Start finally sets max and current health from
 * the "hp" attribute.
 */
using UnityEngine;
using TelraNor.Attributes;
using Framework.Character;
using Framework.Skill;

namespace Framework.Attributes
{
    [DisallowMultipleComponent]
    public class ActorAttributeUpdater : MonoBehaviour
    {
        private Actor _actor;
        private BaseMovementEngine[] _movementEngines;

        [SerializeField] private bool _syncAttackCooldown = true;
        /// <summary>
        /// One instance created in Awake, passed to each skill in Start, and its Value is rewritten
        /// by OnUpdateCooldownReduction.
        /// </summary>
        private AttributeModifier _cooldownMod;

        private void Start()
        {
            AttributeGroup g = _actor.Attribute;

            // Caps ratio attributes at 1; SetAttributeMaxValue does nothing for names the group
            // does not have.
            g.SetAttributeMaxValue("antimagic", 1f);
            g.SetAttributeMaxValue("armor pen", 1f);

            g.SetAttributeMaxValue("crit", 1f);
            g.SetAttributeMaxValue("evasion", 1f);
            g.SetAttributeMaxValue("hurt chance", 1f);

            g.SetAttributeMaxValue("moving_chance", 1f);

            // Floors speed and the two time scales at 0.3.
            g.SetAttributeMinValue("speed", 0.3f);
            g.SetAttributeMinValue("scale_atk", 0.3f);
            g.SetAttributeMinValue("scale_speed", 0.3f);

            //Also add main cooldown modifier
            if (_actor.SkillEngine != null)
            {
                foreach(BaseSkill skill in _actor.SkillEngine.AllSkills)
                {
                    skill.AddCooldownModifier(_cooldownMod);
                }
            }

            // Each AddListener call invokes its callback right away, so engine speeds are set here
            // before any attribute changes.
            g.AddListener("hp", OnUpdateHealth);
            g.AddListener("speed", OnUpdateSpeed);

            if (_actor.SkillEngine != null && _actor.SkillEngine.ActiveSkills != null)
            {
                if (_syncAttackCooldown)
                {
                    // Only when syncing is enabled does "time cd" drive the cooldown of the skill
                    // with Id -1.
                    g.AddListener("time cd", OnUpdateCooldown);
                }

                // For example, a "cd mod" of 0.2 sets the shared modifier to -0.2.
                g.AddListener("cd mod", OnUpdateCooldownReduction);
            }

            IHealth health = _actor.Health;
            // GetAttributeValue returns 0 when the group has no "hp" entry, and health would then
            // start at 0.
            float maxHealth = _actor.Attribute.GetAttributeValue("hp");
            _actor.Health.MaxHealth = maxHealth;
            health.CurrentHealth = maxHealth;
            _actor.Health.Initialized = true;
        }

        private void Awake()
        {
            _movementEngines = GetComponents<BaseMovementEngine>();
            _actor = GetComponent<Actor>();
            // Created here so that it exists before Start passes it to the skills.
            _cooldownMod = new AttributeModifier(0, AttributeModType.PercentAdd);
        }

        public void Reset()
        {
            // Refills current health to the MaxHealth set in Start.
            _actor.Health.CurrentHealth = _actor.Health.MaxHealth;
        }

        //CALLBACK
        private void OnUpdateCooldown(float value)
        {
            // Without a skill of Id -1 the value is ignored.
            if (_actor.SkillEngine.HasSkillId(-1))
            {
                _actor.SkillEngine.GetSkillById(-1).Cooldown = value;
            }
        }


        //! Callback //
        private void OnUpdateHealth(float value)
        {

        }

        private void OnUpdateSpeed(float value)
        {
            // Every movement engine on the object gets the same speed value.
            foreach (BaseMovementEngine engine in _movementEngines)
            {
                engine.Speed = value;
            }
        }


        private void OnUpdateCooldownReduction(float value)
        {
            // The reduction is negated because the modifier adds it as a percentage.
            _cooldownMod.Value = -value;
        }
    }
}
