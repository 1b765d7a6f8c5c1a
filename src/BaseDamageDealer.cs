/*
 * Abstract component for dealing damage from an attacker Actor to a defender Actor for a skill id;
 * both overloads return a bool, and the second also reports a last-hit flag.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.Attributes;

public abstract class BaseDamageDealer : MonoBehaviour
{
    public abstract bool DealDamage(Actor attacker, Actor defender, int sourceSkillId);
    public abstract bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit);
}
