/*
 * Works out how much damage one hit does to the actor carrying this component, then reports it
 * through Messenger events. CalculateDamage takes the physical or magic path based on the source's
 * damage type, unless that type has been marked immune. It then broadcasts the health change and
 * the damage result, plus a kill event once the defender's health is at or below zero. Each path
 * applies queued temporary modifiers to the attribute groups before it reads them and clears them
 * before returning. As a result, a modifier queued through AddAttackerTemporaryModifier or
 * AddDefenderTemporaryModifier lasts for exactly one calculation.
 */
using DG.Tweening;
using TelraNor.Attributes;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using TelraNor.Util;
using Framework.Attributes;
using Framework.Character;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Framework.Damage
{
    public class DamageCalculator : MonoBehaviour
    {
        /// <summary>
        /// Weights the defender's armor in the physical formula; at 0, armor has no effect.
        /// </summary>
        [SerializeField, Range(0.0f, 3.0f)]
        float _armorEffectiveness = 1f;
        /// <summary>
        /// Together with the max below, this bounds the random factor that both paths multiply in.
        /// With both at 1 the damage never varies.
        /// </summary>
        [SerializeField]
        float _attackerRandDamageMin = 1f;
        [SerializeField]
        float _attackerRandDamageMax = 1f;

        /// <summary>
        /// Filled in Awake with one entry per DamageType, all set to false. Awake must therefore
        /// run before CalculateDamage or SetImmuneDamageType.
        /// </summary>
        Dictionary<DamageType, bool> _immuneDict;

        /// <summary>
        /// Kept separate because attacker and defender use different attribute groups. Each
        /// instance also serves as the modifier source that its Clear removes.
        /// </summary>
        TemporaryModifier _attackerTempMods;
        TemporaryModifier _defenderTempMods;

        void Awake()
        {
            Array enumArray = Enum.GetValues(typeof(DamageType));
            _immuneDict = new Dictionary<DamageType, bool>(enumArray.Length);
            foreach (DamageType type in enumArray)
                _immuneDict.Add(type, false);
            _attackerTempMods = new TemporaryModifier();
            _defenderTempMods = new TemporaryModifier();
        }

        public void SetImmuneDamageType(DamageType type, bool immune)
        {
            _immuneDict[type] = immune;
        }

        public bool CalculateDamage(Actor defender, Actor attacker, DamageSource source, out bool lastHit)
        {
            // Starts true, and only a physical evasion sets it false. An immune type, or a type
            // with no case below, returns true with zero damage.
            bool dodge = true;
            lastHit = false;

            float damageReceive = 0;
            bool immune = _immuneDict[source.Type];
            if (!immune)
            {
                switch (source.Type)
                {
                    case DamageType.PHYSICAL:
                        damageReceive = CalculatePhysicalDamage(defender, attacker, source, out dodge);
                        break;
                    case DamageType.MAGIC:
                        damageReceive = CalculateMagicDamage(defender, attacker, source);
                        break;
                }
            }

            // Broadcast even when the damage is zero; the amount is negated so that listeners
            // subtract it from health.
            Messenger.Broadcast(EventKey.HEALTH_CHANGE, defender.gameObject.GetInstanceID(), -damageReceive);
            Messenger.Broadcast(EventKey.DEAL_DAMAGE, attacker, defender, damageReceive, source.SourceSkillId);

            // A defender with no Health component never triggers the kill event, and lastHit stays
            // false.
            if (defender.Health && defender.Health.CurrentHealth <= 0)
            {
                Messenger.Broadcast(EventKey.KILLED_BY, defender, attacker, source.SourceSkillId);
                lastHit = true;
            }

            return dodge;
        }

        /// <summary>
        /// The minimum for a physical hit that lands. Evasions and the HealthHit exit still return
        /// 0, and magic damage has no minimum.
        /// </summary>
        const float START_CORRECTION = 2f;
        float CalculatePhysicalDamage(Actor defender, Actor attacker, DamageSource source, out bool success)
        {
            success = true;

            AttributeGroup defenderAttribute = defender.Attribute;

            // Applied before any values are read, so that queued defender modifiers affect
            // evasion, armor and the receive multiplier for this hit.
            _defenderTempMods.ApplyTemporaryModifiers(defenderAttribute);

            float defenseRate = defenderAttribute.GetAttributeValue("evasion");
            float defenderArmor = defenderAttribute.GetAttributeValue("armor");
            float defenderDamageReceiveMul = defenderAttribute.GetAttributeValue("dmg receive mul");

            // CannotEvade skips the roll entirely. On a successful evade, the queued modifiers are
            // dropped and the hit deals 0.
            if (!source.CannotEvade && MathUtils.RandomBoolean(defenseRate))
            {
                Messenger.Broadcast(EventKey.EVADE, attacker, defender);
                success = false;
                ClearTemporaryModifiers(defenderAttribute, attacker);
                return 0f;
            }

            if (defender.Health)
            {
                // This is an exact type match, so a subclass of HealthHit does not take this early
                // exit.
                if (defender.Health.GetType().Equals(typeof(HealthHit)))
                {
                    ClearTemporaryModifiers(defenderAttribute, attacker);
                    return 0f;
                }
            }

            // These neutral defaults (multipliers of 1, rates of 0) apply when there is no
            // attacker or the attacker has no attributes. In that case there is no crit, no life
            // steal, no armor penetration and no hurt roll.
            AttributeGroup attackerAttribute = null;
            float backStabMul = 1f;
            float lifeSteal = 0f;
            float criticalRate = 0f;
            float criticalMul = 1f;
            float bleedRange = 0f;

            float criticalDamageReceiveMul = 1f;
            float bossDamageReceiveMul = 1f;
            float meleeDamageReceiveMul = 1f;
            float rangeDamageReceiveMul = 1f;

            float armorPen = 0f;

            if (attacker != null && attacker.Attribute != null)
            {
                attackerAttribute = attacker.Attribute;

                _attackerTempMods.ApplyTemporaryModifiers(attackerAttribute);

                armorPen = attackerAttribute.GetAttributeValue("armor pen");
                backStabMul = attackerAttribute.GetAttributeValue("backstab mul");
                lifeSteal = attackerAttribute.GetAttributeValue("life steal");
                criticalRate = attackerAttribute.GetAttributeValue("crit");
                criticalMul = attackerAttribute.GetAttributeValue("crit mul");
                bleedRange = attackerAttribute.GetAttributeValue("hurt chance");
            }

            // These receive multipliers are optional and are read only if the defender has them.
            // Evasion, armor and the general receive multiplier above are read unconditionally.
            if (defenderAttribute.HasAttribute("boss dmg receive mul"))
                bossDamageReceiveMul = defenderAttribute.GetAttributeValue("boss dmg receive mul");

            if (defenderAttribute.HasAttribute("crit dmg receive mul"))
                criticalDamageReceiveMul = defenderAttribute.GetAttributeValue("crit dmg receive mul");

            if (defenderAttribute.HasAttribute("melee dmg receive mul"))
                meleeDamageReceiveMul = defenderAttribute.GetAttributeValue("melee dmg receive mul");

            if (defenderAttribute.HasAttribute("range dmg receive mul"))
                rangeDamageReceiveMul = defenderAttribute.GetAttributeValue("range dmg receive mul");

            // Armor penetration is a fraction removed from armor. For example, armor 50 with pen
            // 0.2 becomes 40. The clamp means a pen of 1 or more gives 0 armor, and a negative pen
            // cannot raise armor.
            defenderArmor = Mathf.Clamp((1 - armorPen) * defenderArmor, 0f, defenderArmor);

            // The formula is Value squared over (Value plus weighted armor), plus a share of max
            // health. For example, Value 100, armor 100 and effectiveness 1 give 100·100/200 = 50.
            // Adding max health 1000 × 0.05 = 50 brings the total to 100.
            float damage = source.Value * (source.Value / (source.Value + _armorEffectiveness * defenderArmor)) + (defender.Health ? defender.Health.MaxHealth * source.DamageHealthPercentage : 0f);
            float result = damage;

            // Only the multiplier that matches the source's method applies.
            if (source.Method == MethodType.MELEE)
                result *= meleeDamageReceiveMul;
            if (source.Method == MethodType.RANGE)
                result *= rangeDamageReceiveMul;

            // The defender's boss multiplier applies only when the attacker carries the "Boss"
            // tag.
            if (attacker && attacker.CompareTag("Boss"))
                result *= (bossDamageReceiveMul);

            // back stab
            if (attacker && !attacker.IsInFrontOf(defender))
                result *= backStabMul;

            // Random.Range with floats includes both bounds.
            result *= UnityEngine.Random.Range(_attackerRandDamageMin, _attackerRandDamageMax);

            // calculate final received damage 
            result *= defenderDamageReceiveMul;

            // A crit scales the result by the attacker's crit mul and the defender's crit receive
            // mul. For example, 80 × 1.5 × 0.8 = 96.
            bool critResult = MathUtils.RandomBoolean(criticalRate);
            result = critResult ? (criticalMul * result) * criticalDamageReceiveMul : result;
            if (critResult)
                Messenger.Broadcast(EventKey.CRIT, attacker, defender);

            // Life steal is based on the result before the minimum is applied. The attacker is
            // healed through a positive HEALTH_CHANGE, sent only when the amount is above zero.
            if (attacker != null)
            {
                float lifeStealResult = result * lifeSteal;
                if (lifeStealResult > 0) Messenger.Broadcast(EventKey.HEALTH_CHANGE, attacker.gameObject.GetInstanceID(), lifeStealResult);
            }

            // IsHurt is reassigned on every hit that reaches this point, so a hurt flag from an
            // earlier hit is overwritten.
            defender.IsHurt = MathUtils.RandomBoolean(bleedRange);
            if (defender.IsHurt)
                Messenger.Broadcast(EventKey.HURT, defender.gameObject.GetInstanceID(), source.HitPosition);

            if (attackerAttribute != null)
                _attackerTempMods.Clear(attackerAttribute);
            if (defenderAttribute != null)
                _defenderTempMods.Clear(defenderAttribute);

            // Applied last, after crit and life steal have already used the raw result. For
            // example, a result of 0.5 becomes 2.
            if (result < START_CORRECTION)
                result = START_CORRECTION;

            return result;
        }

        /// <summary>
        /// Magic damage has no evasion, armor, crit, life steal or minimum. It is reduced only by
        /// antimagic and the receive multipliers.
        /// </summary>
        float CalculateMagicDamage(Actor defender, Actor attacker, DamageSource source)
        {
            AttributeGroup defenderAttribute = defender.Attribute;

            _defenderTempMods.ApplyTemporaryModifiers(defenderAttribute);

            float defenseRate = defenderAttribute.GetAttributeValue("evasion");
            float defenderAntiMagic = defenderAttribute.GetAttributeValue("antimagic");
            float defenderDamageReceiveMul = defenderAttribute.GetAttributeValue("dmg receive mul");

            if (defender.Health)
            {
                if (defender.Health.GetType().Equals(typeof(HealthHit)))
                {
                    ClearTemporaryModifiers(defenderAttribute, attacker);
                    return 0f;
                }
            }

            AttributeGroup attackerAttribute = null;
            float bleedRange = 0f;
            float antiMagicEffect = 1f;

            // Without an attacker or attacker attributes, the hurt chance stays 0 and no attacker
            // modifiers are applied.
            if (attacker)
            {
                if (attacker.Attribute)
                {
                    attackerAttribute = attacker.Attribute;
                    _attackerTempMods.ApplyTemporaryModifiers(attackerAttribute);

                    bleedRange = attackerAttribute.GetAttributeValue("hurt chance");
                }
            }

            float bossDamageReceiveMul = 1f;
            if (defenderAttribute.HasAttribute("boss dmg receive mul"))
                bossDamageReceiveMul = defenderAttribute.GetAttributeValue("boss dmg receive mul");

            // Because of operator precedence, the boss multiplier scales only the max-health term,
            // and it applies whatever the attacker's tag is. For example, Value 40, max health
            // 1000, share 0.1 and boss mul 0.5 give 40 + 50 = 90.
            float result = source.Value + (defender.Health ? defender.Health.MaxHealth * source.DamageHealthPercentage : 0f) * bossDamageReceiveMul;

            result *= UnityEngine.Random.Range(_attackerRandDamageMin, _attackerRandDamageMax);
            result *= defenderDamageReceiveMul;
            // Antimagic removes a fraction: 0.3 leaves 70%, and 1 or more leaves nothing. The
            // clamp stops a negative antimagic from raising damage.
            result *= Mathf.Clamp01(1f - (defenderAntiMagic * antiMagicEffect));

            defender.IsHurt = MathUtils.RandomBoolean(bleedRange);
            if (defender.IsHurt)
                Messenger.Broadcast(EventKey.HURT, defender.gameObject.GetInstanceID(), source.HitPosition);

            if (attackerAttribute != null)
                _attackerTempMods.Clear(attackerAttribute);
            if (defenderAttribute != null)
                _defenderTempMods.Clear(defenderAttribute);

            return result;
        }

        /// <summary>
        /// The modifier affects only the next calculation on this component. A name that is already
        /// queued is ignored until the queue is cleared.
        /// </summary>
        public void AddAttackerTemporaryModifier(string name, AttributeModifier mod)
        {
            _attackerTempMods.AddTemporaryModifier(name, mod);
        }

        public void AddDefenderTemporaryModifier(string name, AttributeModifier mod)
        {
            _defenderTempMods.AddTemporaryModifier(name, mod);
        }

        /// <summary>
        /// Drops the modifiers queued for this hit when a calculation returns early, so they do
        /// not carry into the next one.
        /// </summary>
        void ClearTemporaryModifiers(AttributeGroup defenderAttribute, Actor attacker)
        {
            // If the attacker is missing or has no attributes, the attacker queue is not emptied
            // here.
            _defenderTempMods.Clear(defenderAttribute);
            if (attacker && attacker.Attribute)
                _attackerTempMods.Clear(attacker.Attribute);
        }

        /// <summary>
        /// Queues named modifiers and passes itself as their source, so Clear removes exactly what
        /// ApplyTemporaryModifiers added.
        /// </summary>
        class TemporaryModifier
        {
            public TemporaryModifier()
            {
                _tempDict = new Dictionary<string, AttributeModifier>();
            }

            public void AddTemporaryModifier(string name, AttributeModifier mod)
            {
                // The first modifier queued under a name wins; later ones with the same name are
                // dropped.
                if (_tempDict.ContainsKey(name) == false)
                    _tempDict.Add(name, mod);
            }

            public void ApplyTemporaryModifiers(AttributeGroup attribute)
            {
                foreach (string name in _tempDict.Keys)
                    attribute.AddModifier(name, _tempDict[name], this);
            }

            public void Clear(AttributeGroup attribute)
            {
                // Removes this instance's modifiers from the group, then empties the queue, so
                // nothing is applied again on the next calculation.
                attribute.RemoveModifiersFromSource(this);
                _tempDict.Clear();
            }

            Dictionary<string, AttributeModifier> _tempDict;
        }
    }
}
