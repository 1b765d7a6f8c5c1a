/*
 * Serializable pairing of a keyword name with an Attribute, the entry type AttributeGroup builds
 * its lookup from, plus AttributeKey, the string constants naming those attributes.
 */
using System;

using UnityEngine;
using TelraNor.Attributes;
using TelraNor.Inspector;
using Attribute = TelraNor.Attributes.Attribute;

namespace Framework.Attributes
{
    [Serializable]
    public class AttributeData
    {
        /// <summary>
        /// Stored as a Keyword; the constructor assigns a string to it and the Name property
        /// returns it as a string.
        /// </summary>
        [SerializeField] private Keyword _name;
        [SerializeField] private Attribute _attribute;

        /// <summary>
        /// Leaves both fields unset; when loaded from serialized data they come from the inspector.
        /// </summary>
        public AttributeData()
        {
        }

        /// <summary>
        /// Builds a fresh Attribute with the given base value, so ("armor", 5) yields an entry
        /// whose BaseValue is 5.
        /// </summary>
        public AttributeData(string name, float baseValue)
        {
            _name = name;
            _attribute = new Attribute();
            _attribute.BaseValue = baseValue;
        }

        /// <summary>
        /// AttributeGroup uses this string as its dictionary key, so it must match the keys callers
        /// ask for exactly.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        public Attribute Attribute
        {
            get
            {
                return _attribute;
            }
        }
    }
}

/// <summary>
/// The values, not the constant names, are the strings AttributeGroup looks up, so they must match
/// the serialized keyword names character for character.
/// </summary>
public class AttributeKey
{
    public const string HEALTH = "hp";
    public const string MOVEMENT_SPEED = "speed";
    public const string ATTACK_SPEED = "attack speed";
    public const string ARMOR = "armor";

    /// <summary>
    /// The value here is "antimagic", the same name ActorAttributeUpdater caps at 1.
    /// </summary>
    public const string MAGIC_ARMOR = "antimagic";

    public const string DODGE_CHANCE = "evasion";

    public const string CRIT_CHANCE = "crit";
    public const string CRIT_MULTIPLIER = "crit mul";

    public const string HURT_CHANCE = "hurt chance";

    public const string ATTACK_RANGE = "atk range";

    public const string DAMAGE = "attack";
    public const string LIFE_STEALTH_PERCENTAGE = "life steal";
    public const string ARMOR_PENETRATION = "armor pen";
    public const string MAGIC_PENETRATION = "magic pen";
    /// <summary>
    /// "time cd" and "cd mod" are the two keys ActorAttributeUpdater listens to for skill
    /// cooldowns.
    /// </summary>
    public const string COOLDOWN_TIME = "time cd";
    public const string COOLDOWN_MODIFIER = "cd mod";

    public const string MOVING_CHANCE = "moving_chance";

    public const string ADDITIONAL_SPEED = "add_speed";
    public const string TIMESCALE_SPEED = "scale_speed";
    public const string TIMESCALE_ATTACK = "scale_atk";

    public const string DAMAGE_RECEIVE_MULTIPLIER = "dmg receive mul";
    public const string DAMAGE_BACKSTAB_MULTIPLIER = "backstab mul";

    public const string CRIT_DAMAGE_RECEIVE_MUL = "crit dmg receive mul";
    public const string BOSS_DAMAGE_RECEIVE_MUL = "boss dmg receive mul";
    public const string MELEE_DAMAGE_RECEIVE_MUL = "melee dmg receive mul";
    public const string RANGE_DAMAGE_RECEIVE_MUL = "range dmg receive mul";
    public const string HEALING_EFFICIENCY_MULTIPLIER = "healing mul";
}
