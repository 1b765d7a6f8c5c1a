using UnityEngine;
/// <summary>
/// This holds attribute values per grade, with B, A and S variants for attack, hp and armor.
/// </summary>
public class HeroAttribute
{
    public int id;
    public float iatkB, iatkA, iatkS, ihpB, ihpA, ihpS, iarmorB, iarmorA, iarmorS;

    /// <summary>
    /// Create a new instance with specific id and it's attribute value.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="iatkB">Attack attribute value, B grade.</param>
    /// <param name="iatkA">Attack attribute value, A grade.</param>
    /// <param name="iatkS">Attack attribute value, S grade.</param>
    /// <param name="ihpB">Hp attribute value, B grade.</param>
    /// <param name="ihpA">Hp attribute value, A grade.</param>
    /// <param name="ihpS">Hp attribute value, S grade.</param>
    /// <param name="iarmorB">Armor attribute value, B grade.</param>
    /// <param name="iarmorA">Armor attribute value, A grade.</param>
    /// <param name="iarmorS">Armor attribute value, S grade.</param>
    public static HeroAttribute Create(int id, float iatkB, float iatkA, float iatkS, float ihpB, float ihpA, float ihpS, float iarmorB, float iarmorA, float iarmorS)
    {

        // Each value is stored as given; nothing enforces an order between the grades.
        return new HeroAttribute()
        {
            id = id,
            iatkB = iatkB,
            iatkA = iatkA,
            iatkS = iatkS,
            ihpB = ihpB,
            ihpA = ihpA,
            ihpS = ihpS,
            iarmorB = iarmorB,
            iarmorA = iarmorA,
            iarmorS = iarmorS
        };
    }
}
