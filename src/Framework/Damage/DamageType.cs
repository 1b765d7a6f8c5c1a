/*
 * The two kinds of damage: physical and magic.
 */
namespace Framework.Damage
{
    public enum DamageType
    {
        PHYSICAL,
        MAGIC
    }
}
