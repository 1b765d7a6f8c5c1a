/// <summary>
/// Holds the string keys that components pass to Messenger when they broadcast or listen for
/// gameplay events such as health and shield changes, status changes, skill casts, hits, evasions,
/// crits, deaths and wave ends. A sender and a listener are linked only by the string value, never
/// by the constant's name.
/// </summary>
public class EventKey
{
    //CHARACTER
    public const string HEALTH_ZERO = "hzero";
    public const string HEALTH_FULL = "hfull";

    public const string SACRIFICE_HEALTH = "sachealth";

    public const string SHIELD_ZERO = "shzero";
    public const string SHIELD_FULL = "shfull";

    /// <summary>
    /// DamageCalculator sends this with the target's instance ID and a signed amount: negative for
    /// damage taken, positive for life steal.
    /// </summary>
    public const string HEALTH_CHANGE = "hchange";
    public const string BUFF_HEALTH = "buffh";
    public const string HEALTH_DURATION_END = "hduend";

    //STATUS
    public const string ADD_STATUS = "ast";
    public const string REMOVE_STATUS = "rst";

    public const string HIT = "hit";

    public const string REQUEST_CAST_SKILL = "recast";
    public const string CAST_SKILL = "cast";
    public const string TRY_ATTACK = "tryattack";

    public const string CAST_ON_DEATH = "ctode";
    public const string CAST_ON_END_DURATION = "conend";
    public const string CAST_ON_HIT = "conhit";

    public const string AFTER_DAMAGE_CALCULATION = "damresult";
    public const string KILLED_BY = "killby";

    //DAMAGE SYSTEM
    public const string BEFORE_DAMAGE_CALCULATION = "begincal";
    /// <summary>
    /// Holds the same string as AFTER_DAMAGE_CALCULATION, so a broadcast under either constant
    /// reaches listeners registered under the other.
    /// </summary>
    public const string DEAL_DAMAGE = "damresult";

    public const string END_DEATH_ANIMATION = "endieanim";

    public const string EVADE = "evade";

    public const string CRIT = "crit";

    public const string END_LIFE_TIME = "endlifetime";

    public const string HURT = "hurt";

    public const string BULLET_HIT = "bhit";
    public const string BULLET_MAX_DISTANCE = "bend";

    public const string WHITE_GHOST_DEATH = "wghd";

    public const string END_WAVE = "endwave";

    public const string QUICKTIME = "qte";
}
