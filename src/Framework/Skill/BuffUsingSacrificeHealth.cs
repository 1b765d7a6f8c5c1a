/*
 * Listens for the sachealth message. When the message names the parent Actor, it sets a flat
 * attribute modifier to the amount times _percentage and adds it to the damage dealer's damage
 * source. Awake creates one modifier and reuses it, so each message rewrites its value before
 * adding it again.
 */
using System;
using UnityEngine;
using TelraNor.EventSystem;
using TelraNor.Attributes;
using Framework.Damage;
using Framework.Character;

namespace Framework.Skill
{
    public class BuffUsingSacrificeHealth : MonoBehaviour
    {
        [SerializeField]
        private DamageDealer _damageDealer;

        [SerializeField]
        [Range(0, 1)]
        private float _percentage;

        private Actor _actor;
        private AttributeModifier _mod;

        void OnEnable()
        {
            Messenger.AddListener<int, float>("sachealth", OnSacrificeHealth);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<int, float>("sachealth", OnSacrificeHealth);
        }

        void Awake()
        {
            _actor = GetComponentInParent<Actor>();
            _mod = new AttributeModifier(0f, AttributeModType.Flat);
        }

        private void OnSacrificeHealth(int id, float amount)
        {
            if (id != _actor.gameObject.GetInstanceID())
                return;
            // With _percentage 0.5 and an amount of 40, the modifier value becomes 20.
            _mod.Value = amount * _percentage;
            _damageDealer.DamageSource.AddModifier(_mod);
        }
    }
}
