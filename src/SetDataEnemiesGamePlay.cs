/*
 * Fills an enemy's combat stats for a given id and level set. Ids 80 to 99 take hp, attack and
 * armor from the boss tables, with the row chosen by id - 80 and the column by
 * GameManager.key_EasyHardHelll. Other ids grow from base stats by per-level increments.
 * Anti-magic, dodge, attack time, move percent and speed always come from DataController's stat
 * entry.
 */
using UnityEngine;

/// <summary>
/// Set trị số quái Base vs Boss
/// </summary>
public class SetDataEnemiesGamePlay : MonoBehaviour
{
    public int atk;
    public int armor;
    public float hp;
    public float crit;
    public float critDamage;
    public float speed;
    public float speedTrust;
    public float atkSpeed;

    public float antiMagic;
    public float dodge;
    public float timeAtk;
    public float curAtkSpeed;
    public float percentMove;

    EnemiesStat _StatEnemies;
    /// <summary>
    /// Rows are bosses 80 to 84 and columns are difficulty keys 0 to 2. For example, id 81 at key 1
    /// gets 27000 hp, 360 attack and 38 armor.
    /// </summary>
    float[][] curHPBoss = new float[][] { new float[] { 3000f, 12000f, 70000f },//Boss 0
                                          new float[] { 4000f, 27000f, 100000f },//Boss 1
                                          new float[] { 8000f, 39000f, 130000f },//Boss 2
                                          new float[] { 16000f, 51000f, 174000f },//Boss 3
                                          new float[] { 22000f, 78000f, 212000f }//Boss 4
                                        };
    float[][] curAttackBoss = new float[][] {new float[] { 50f, 100f, 250f },//Boss 0
                                            new float[] { 155f, 360f, 620f },//Boss 1
                                            new float[] { 220f, 294f, 410f },//Boss 2
                                            new float[] { 250f, 345f, 488f },//Boss 3
                                            new float[] { 250f, 345f, 488f }//Boss 4
                                          };
    float[][] curArmorBoss = new float[][] {new float[] { 15f, 30f, 70f },//Boss 0
                                            new float[] { 22f, 38f, 78f },//Boss 1
                                            new float[] { 22f, 42f, 82f },//Boss 2
                                            new float[] { 28f, 50f, 102f },//Boss 3
                                            new float[] { 50f, 50f, 102f }//Boss 4
                                          };
    /// <summary>
    /// Set chỉ số quái ban đầu
    /// </summary>
    /// <param name="id">Id quái</param>
    /// <param name="lvAP">Level công quái</param>
    /// <param name="lvHP">Level máu quái</param>
    /// <param name="lvArmor">Level giáp quái</param>
    public void SetDataInfo(int id, int lvAP, int lvHP, int lvArmor)
    {
        
        // The reset means crit, critDamage, speed and atkSpeed end at zero rather than keeping
        // values from an earlier call.
        hp = 0f;
        atk = 0;
        crit = 0f;
        critDamage = 0f;
        armor = 0;
        antiMagic = 0f;
        dodge = 0f;
        speed = 0f;
        atkSpeed = 0f;
        timeAtk = 0f;
        percentMove = 0f;
        _StatEnemies = DataController.GetStatEnemiesByID(id);
        if (id >= 80 && id < 100)
        {
            hp = (int)curHPBoss[id - 80][(int)GameManager.key_EasyHardHelll];
            atk = (int)curAttackBoss[id - 80][(int)GameManager.key_EasyHardHelll];
            armor = (int)curArmorBoss[id - 80][(int)GameManager.key_EasyHardHelll];
        }
        else
        {//Nomal
            // Level 1 gives the base value, and each further level adds one increment, truncated
            // to int. For example, curHP 100, iHP 20 and lvHP 3 give 140.
            hp = (int)(_StatEnemies.curHP + _StatEnemies.iHP * (lvHP - 1));
            atk = (int)(_StatEnemies.curAtk + _StatEnemies.iAtk * (lvAP - 1));
            armor = (int)(_StatEnemies.curArmor + _StatEnemies.iArmor * (lvArmor - 1));
        }

        antiMagic = _StatEnemies.curAntiMagic;
        dodge = _StatEnemies.curDodge;
        timeAtk = _StatEnemies.TimeAtk;
        // Speed is scaled by 110 and capped at 3. For example, curSpeed 440 gives 4, which becomes
        // 3.
        speedTrust = _StatEnemies.curSpeed / 110f;
        percentMove = _StatEnemies.percentMove;
        if (speedTrust > 3f)
        {
            speedTrust = 3f;
        }
    }
}
