/*
 * DamageSource describes one hit. It holds an attribute-backed amount, a share of max health, a
 * damage type, a melee or range method and a flag that blocks evasion, plus a skill ID and hit
 * position set at run time. DamageDealer owns one DamageSource and keeps its amount in step with
 * the "attack" attribute of a linked group. On DealDamage it fills in the skill ID and hit
 * position and hands the source to the defender's DamageCalculator. Its damage effects run only
 * when that call returns true. The source is reused, so each call overwrites the previous hit's
 * fields.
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

namespace Framework.Damage {

    [Serializable]
    public class DamageSource {

        [SerializeField]
        TelraNor.Attributes.Attribute _damage;
        [SerializeField, Range(0.0f, 1.0f)]
        float _damageHealthPercentage;
        [SerializeField]
        DamageType _type;
        [SerializeField]
        MethodType _method;

        [SerializeField]
        bool _cannotEvade;

        /// <summary>
        /// The getter returns the attribute's computed value, while the setter writes its base
        /// value. With modifiers present, reading back after a set can return a different number.
        /// </summary>
        public float Value {
            get { return _damage.Value; }
            set { _damage.BaseValue = value; }
        }

        public Vector3 HitPosition { get; set; }

        /// <summary>
        /// Changes the modifier at that index in the damage attribute, then recalculates so that
        /// Value reflects the change.
        /// </summary>
        public void SetModifierValue(int index, float value)
        {
            _damage.GetModifier(index).Value = value;
            _damage.RecalculateValue();
        }

        public void AddModifier(AttributeModifier mod)
        {
            _damage.AddModifier(mod);
        }

        public float DamageHealthPercentage {
            get { return _damageHealthPercentage; }
            set { _damageHealthPercentage = value; }
        }

        public DamageType Type {
            get { return _type; }
            set { _type = value; }
        }

        public MethodType Method {
            get { return _method; }
            set { _method = value; }
        }

        public int SourceSkillId { get; set; }
        public bool CannotEvade { get { return _cannotEvade; } set { _cannotEvade = value; } }
    }
}

namespace Framework.Damage
{

    public class DamageDealer : BaseDamageDealer
    {

        [SerializeField]
        AttributeGroup _baseDamage;
        [SerializeField, Background(ColorEnum.Blue)]
        DamageSource _source;
        [SerializeField, Background(ColorEnum.Red)]
        List<BaseDamageEffect> _damageEffects;

        Transform _trans;

        public DamageSource DamageSource { get { return _source; } }
        public AttributeGroup BaseDamageAttribute { get { return _baseDamage; } set { _baseDamage = value; } }
        public List<BaseDamageEffect> DamageEffects { get { return _damageEffects; } }

        public Actor Owner { get; set; }

        void Awake()
        {
            _trans = transform;
        }

        /// <summary>
        /// Subscribes to the group's "attack" attribute so that changes to it are pushed into the
        /// source's base value. Without a group, the serialized amount stays as it is.
        /// </summary>
        void Start()
        {
            if (_baseDamage != null)
                _baseDamage.AddListener("attack", OnUpdateBaseDamage);
        }

        void OnUpdateBaseDamage(float value)
        {
            _source.Value = value;
        }

        /// <summary>
        /// Returns false without any calculation if the defender is dead or has no
        /// DamageCalculator. A null attacker falls back to Owner. The hit position comes from the
        /// attacker if there is one, otherwise from this object's transform.
        /// </summary>
        public override bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit)
        {
            if (defender.Die || defender.DamageCalculator == null)
            {
                lastHit = false;
                return false;
            }

            if (attacker == null)
                attacker = Owner;

            _source.SourceSkillId = sourceSkillId;
            if (attacker != null)
                _source.HitPosition = attacker.CachedTransform.position;
            else
                _source.HitPosition = _trans.position;
            // Listeners receive the same DamageSource object that is calculated next.
            Messenger.Broadcast(EventKey.BEFORE_DAMAGE_CALCULATION, attacker, defender, _source, _source.SourceSkillId);
            bool dodge = defender.DamageCalculator.CalculateDamage(defender, attacker, _source, out lastHit);
            // Effects run whenever the calculation returns true, which includes immune hits that
            // dealt zero damage.
            if (dodge && _damageEffects != null)
            {
                foreach (BaseDamageEffect eff in _damageEffects)
                    eff.Apply(attacker, defender);
            }
            return dodge;
        }

        /// <summary>
        /// Same flow as the overload above, except that it sends no BEFORE_DAMAGE_CALCULATION event
        /// and discards lastHit.
        /// </summary>
        public override bool DealDamage(Actor attacker, Actor defender, int sourceSkillId)
        {
            if (defender.Die || defender.DamageCalculator == null)
            {
                return false;
            }

            if (attacker == null)
                attacker = Owner;

            _source.SourceSkillId = sourceSkillId;
            if (attacker != null)
                _source.HitPosition = attacker.CachedTransform.position;
            else
                _source.HitPosition = _trans.position;
            bool lastHit = false;
            bool dodge = defender.DamageCalculator.CalculateDamage(defender, attacker, _source, out lastHit);
            if (dodge && _damageEffects != null)
            {
                foreach (BaseDamageEffect eff in _damageEffects)
                    eff.Apply(attacker, defender);
            }
            return dodge;
        }

        public void AddEffect(BaseDamageEffect effect)
        {
            _damageEffects.Add(effect);
        }

        public void RemoveEffect(BaseDamageEffect effect)
        {
            _damageEffects.Remove(effect);
        }

        /// <summary>
        /// Copies the amount, type, method, health share, skill ID and owner. This dealer keeps its
        /// own CannotEvade flag and hit position. Effects are merged, and any already in this list
        /// are not added again.
        /// </summary>
        public void CopyData(DamageDealer damageDealer)
        {
            // Takes the other source's computed value and writes it as this source's base value.
            _source.Value = damageDealer.DamageSource.Value;
            _source.Type = damageDealer.DamageSource.Type;
            _source.Method = damageDealer.DamageSource.Method;
            _source.DamageHealthPercentage = damageDealer.DamageSource.DamageHealthPercentage;
            _source.SourceSkillId = damageDealer.DamageSource.SourceSkillId;
            Owner = damageDealer.Owner;

            foreach (var de in damageDealer.DamageEffects)
            {
                if (!_damageEffects.Contains(de))
                    _damageEffects.Add(de);
            }
        }
    }
}
