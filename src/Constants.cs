/*
 * Static holder of shared strings and indices: resource path prefixes, event, layer and tag names,
 * layer indices resolved from those names, and two lookup tables of preformatted number strings
 * filled once by the static constructor.
 */
using UnityEngine;

public static class Constants
{
    /// <summary>
    /// Index i holds the plain decimal text of i, for i from 0 to 19999, so NumberString1Digit[42]
    /// is "42"; an index outside that range throws.
    /// </summary>
    public static readonly string[] NumberString1Digit;
    /// <summary>
    /// Index i holds i padded to two digits, for i from 0 to 59, so NumberString2Digit[7] is "07".
    /// </summary>
    public static readonly string[] NumberString2Digit;

    public const string NUMBER_STRING_MAX = "99999999";

    public const string PATH_RESOURCE = "CardGame/";
    public const string PATH_TOWER = "Tower/";
    public const string PATH_MONSTER = "Monster/";
    public const string PATH_PLAYER = "Player/";
    public const string PATH_SUMMONER = "Summoner/";

    public const string PATH_BULLET = "Bullet/";
    public const string PATH_EFX = "Efx/";

    public const string PATH_ENEMY_SKELETON = "EnemySkeleton/";

    //Events
    public const string EVENT_SPAWN_UNIT = "spawnunit";

    //Name Layer
    public const string LAYER_NAME_PLAYER = "Player";
    public const string LAYER_NAME_ENEMY = "Enemy";
    public const string LAYER_NAME_OBSTACLE = "Obstacle";
    public const string LAYER_NAME_LOS = "LOS";
    public const string LAYER_NAME_OBSTACLE_HITBOX = "ObstacleHitBox";

    //Layer
    public static readonly int LAYER_LOS = LayerMask.NameToLayer(LAYER_NAME_LOS);
    /// <summary>
    /// LayerMask.NameToLayer returns -1 when the name is not defined as a layer in the project, so
    /// these fields are -1 for a missing layer.
    /// </summary>
    public static readonly int LAYER_OBSTACLE = LayerMask.NameToLayer(LAYER_NAME_OBSTACLE);
    public static readonly int LAYER_OBSTACLE_HITBOX = LayerMask.NameToLayer(LAYER_NAME_OBSTACLE_HITBOX);

    //Tag
    public const string TAG_TOWER = "Tower";
    public const string TAG_PEACH_TOTEM = "PeachTotem";
    public const string TAG_HERO = "Hero";
    public const string TAG_BOSS = "Boss";

    static Constants()
    {
        //Construct the lookup table for quicker joint
        NumberString1Digit = new string[20000];

        // Builds the strings once here, so callers can index the table instead of formatting a
        // number each time.
        for (int i = 0; i < NumberString1Digit.Length; ++i)
        {
            NumberString1Digit[i] = string.Format("{0}", i);
        }

        NumberString2Digit = new string[60];

        for (int i = 0; i < NumberString2Digit.Length; ++i)
        {
            // The "00" format pads single digits with a leading zero.
            NumberString2Digit[i] = string.Format("{0:00}", i);
        }
    }
}
