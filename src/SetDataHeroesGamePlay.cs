/*
 * Builds a hero's battle stats and writes them into the hero's HeroStat record. The sources are
 * equipped bag items, item set bonuses, talent levels, awakening steps, hero level and quality.
 * SetDataInfo first zeroes the shared accumulator fields, then sums item stats and counts set
 * pieces in dem. CalculateSet, ChallengeItem and CongAwekening then add into those same fields, so
 * they must run after the reset and before the final percentage and divisor formulas. When
 * _UIGamePlay is assigned, its challenge flags cut the finished values.
 */
using UnityEngine;

public class SetDataHeroesGamePlay : MonoBehaviour
{
    public float atk, armor;
    public int idRedItem;
    public float hp;
    public float crit, critDamage;
    public float speed;
    public float speedTrust;
    public float atkSpeed;
    public float antiMagic;
    public float dodge;
    public float timeCd;
    public float curAtkSpeed;
    /// <summary>
    /// Percent bonuses are kept in whole percent units and applied as value * percent / 100, so 20
    /// means +20%.
    /// </summary>
    public float percentAtk, percentHp, percentArmor, percentCritRate, percentSpeed, percentAntiMagic, percentDodge, percentExp, percentGold, percentCDSkill;
    public float percentCritDamage, percentAtkAfter;
    public float percentReduceTimeEff;

    public float percentAtkSpeed;

    public float percentLifeSteal;

    public float percentReduceMeleeDmg;

    public float percentReduceRangeDmg;

    /// <summary>
    /// percentReceive starts at 100 and talents lower it. percentHurt starts at 70 and talents
    /// raise it.
    /// </summary>
    public float percentReceive, percentHurt;
    public float percentReduceBossDmg;
    public float percentReduceCritDmg;
    public int idChangeSkin = 1;
    /// <summary>
    /// Counts equipped set pieces (items with type above 2) per item levelID. It has nine slots, so
    /// those items' levelID must be 0 to 8.
    /// </summary>
    private int[] dem = new int[9];
    private ItemController itemAll;
    public HeroInfo _InfoHr;
    public HeroStat _StatHr;
    /// <summary>
    /// Divisors for dodge, crit and antiMagic, picked by level bracket indexCap = (level - 1) / 10.
    /// The six entries cover hero levels 1 to 60; for example, level 25 gives index 2 and divisor
    /// 600.
    /// </summary>
    int[] capAll = new int[6] { 100, 300, 600, 1000, 1500, 2100 };
    private int indexCap;
    /// <summary>
    /// For each quality tier, the highest awakening step counted. Awakening step j is added only
    /// while j &lt;= levelMax[tier], and quality must be 0 to 2 to index this array.
    /// </summary>
    private int[] levelMax = new int[3] { 5, 5, 10 };

    /// <summary>
    /// Per-level growth for the current quality, read from HeroAttribute.
    /// </summary>
    private float iHP, iAtk, iArmor;
    /// <summary>
    /// Base stats from HeroStat, scaled by the quality multiplier.
    /// </summary>
    private float curHP, curAtk, curArmor;

    public UIGamePlayTest _UIGamePlay;
    /// <summary>
    /// Recomputes everything from scratch on each call, so calling it again for the same hero gives
    /// the same result as long as the inputs have not changed. GameManager.levelHero[idHr] must be
    /// at least 1.
    /// </summary>
    public void SetDataInfo(int idHr)
    {
        hp = 0;
        atk = 0;
        crit = 0;
        idChangeSkin = 1;
        critDamage = 0;
        armor = 0;
        antiMagic = 0;
        dodge = 0;
        speed = 0;
        speedTrust = 0;
        atkSpeed = 0;
        timeCd = 0;
        percentAtk = percentHp = percentArmor = percentCritRate = percentSpeed = percentAntiMagic = percentDodge = percentExp = percentGold = percentCDSkill = 0;
        // percentCritDamage starts at 150 and is later added straight into critDamage. An item
        // with no crit-damage special therefore still contributes 150.
        percentCritDamage = 150;    percentAtkAfter = 100;  percentReduceTimeEff = 0; percentAtkSpeed = 0; percentLifeSteal = 0;
        percentReceive = 100;percentHurt = 70;
        percentReduceBossDmg = 100;
        percentReduceMeleeDmg = 100;
        percentReduceRangeDmg = 100;
        percentReduceCritDmg = 100;
        // For example, level 1 through 10 gives 0, and level 11 gives 1.
        indexCap = (GameManager.levelHero[idHr] - 1) / 10;
        for (int i = 0; i < dem.Length; i++)
        {
            dem[i] = 0;
        }
        // Only bag entries whose isUse equals idHr count as equipped on this hero.
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == idHr)
            {
                itemAll = DataController.GetListItemByID(DataController.ItemBags[i].ItemID);
                hp += itemAll.HP + itemAll.subHP;
                // ATK and Armor are truncated to int per item before summing; HP and the other
                // stats keep fractions.
                atk += (int)(itemAll.ATK + itemAll.subATK);
                armor += (int)(itemAll.Armor + itemAll.subArmor);
                antiMagic += itemAll.AntiMagic + itemAll.subAntiMagic;
                dodge += itemAll.Dodge + itemAll.subDodge;
                speed += itemAll.Speed + itemAll.subSpeed;
                atkSpeed += itemAll.AtkSpeed + itemAll.subAtkSpeed;
                crit += itemAll.Crit + itemAll.subCrit;
                critDamage += itemAll.CritDamage;
                // Only colour 2 items add their special percentage. An idSpecial of 6, 8 or above
                // 15 matches no case and adds nothing.
                if (itemAll.colour == 2)
                {
                    switch (itemAll.idSpecial)
                    {
                        case 0:
                            percentAtk += itemAll.percentSpecial;
                            break;
                        case 1:
                            percentHp += itemAll.percentSpecial;
                            break;
                        case 2:
                            percentArmor += itemAll.percentSpecial;
                            break;
                        case 3:
                            percentCritRate += itemAll.percentSpecial;
                            break;
                        case 4:
                            percentSpeed += itemAll.percentSpecial;
                            break;
                        case 5:
                            percentAntiMagic += itemAll.percentSpecial;
                            break;
                        case 7:
                            percentDodge += itemAll.percentSpecial;
                            break;
                        case 9:
                            percentExp += itemAll.percentSpecial;
                            break;
                        case 10:
                            percentGold += itemAll.percentSpecial;
                            break;
                        case 11:
                            percentCDSkill += itemAll.percentSpecial;
                            break;
                        case 12:
                            percentCritDamage += itemAll.percentSpecial;
                            break;
                        case 13:
                            percentReduceTimeEff += itemAll.percentSpecial;
                            break;
                        case 14:
                            percentAtkAfter += itemAll.percentSpecial;
                            break;
                        case 15:
                            percentAtkSpeed += itemAll.percentSpecial;
                            break;
                    }
                }

                // Items with type above 2 count toward sets. Items with type 1 set idRedItem, and
                // the last such item in bag order wins.
                if (itemAll.type > 2)
                {
                    dem[itemAll.levelID]++;
                }
                if (itemAll.type == 1)
                {
                    SetRedItem(itemAll.levelID);
                }
            }
        }
        // ChallengeItem scales what items and sets have summed so far. Talent bonuses are added
        // after it, so it does not touch them.
        CalculateSet();
        ChallengeItem();
        // Each talent level adds a fixed step. For example, attack talent index 1 at level 3 adds
        // 36 atk.
        atkSpeed += GameManager.levelTalentAtkFake[0] * 30;
        atk += GameManager.levelTalentAtkFake[1] * 12;
        percentHurt += GameManager.levelTalentAtkFake[2] * 10;
        percentCritRate += GameManager.levelTalentAtkFake[6] * 15;
        percentAtk += GameManager.levelTalentAtkFake[7] * 10;
        // Index 7 in both the attack and defence talents lowers percentReceive. Levels 2 and 2
        // give 100 - (10 + 7) = 83.
        percentReceive -= (GameManager.levelTalentAtkFake[7] * 5 + GameManager.levelTalentDefFake[7] * 3.5f);
        percentAtkSpeed += GameManager.levelTalentAtkFake[8] * 3;
        // critDamage ends as item crit damage, plus 50 per talent level, plus percentCritDamage
        // (150 plus specials).
        critDamage += GameManager.levelTalentAtkFake[12] * 50 + percentCritDamage;

        hp += GameManager.levelTalentDefFake[0] * 100;
        armor += GameManager.levelTalentDefFake[1] * 7;
        percentSpeed += GameManager.levelTalentDefFake[2] * 5;
        percentReduceBossDmg -= GameManager.levelTalentDefFake[3] * 10;
        percentReduceCritDmg -= GameManager.levelTalentDefFake[4] * 10;
        percentAntiMagic += GameManager.levelTalentDefFake[5] * 12;
        percentDodge += GameManager.levelTalentDefFake[6] * 10;
        percentReduceMeleeDmg -= GameManager.levelTalentDefFake[8] * 3;
        percentReduceRangeDmg -= GameManager.levelTalentDefFake[8] * 2;
        percentArmor += GameManager.levelTalentDefFake[11] * 20;
        percentHp += GameManager.levelTalentDefFake[11] * 20;

        percentExp += GameManager.levelTalentSupportFake[0] * 15;
        percentGold += GameManager.levelTalentSupportFake[1] * 10;
        percentHp += GameManager.levelTalentSupportFake[4] * 5;
        timeCd += GameManager.levelTalentSupportFake[9] * 15;

        // Crit, dodge and antiMagic take their percentages here, truncated. HP, attack, armor and
        // speed percentages are applied later, after level growth.
        crit = (int)(crit + crit * percentCritRate / 100);
        dodge = (int)(dodge + dodge * percentDodge / 100);
        antiMagic = (int)(antiMagic + antiMagic * percentAntiMagic / 100);
        _InfoHr = DataController.GetHeroByID(idHr);
        _StatHr = DataController.GetStatHeroByID(idHr);
        HeroAttribute _itemStart = DataController.GetAttributeHeroByID(idHr);

        // Every tier up to the current quality adds awakening steps 0..levelQuality, capped at
        // levelMax[tier]. For example, quality 1 with levelQuality 7 adds steps 0 to 5 of tier 0
        // and steps 0 to 5 of tier 1.
        for (int i = 0; i <= _InfoHr.quality; i++)
        {
            for (int j = 0; j < _InfoHr.levelQuality+1; j++)
            {
                if (j < levelMax[i] + 1)
                {
                    CongAwekening(idHr, i, j);
                }
            }
        }

        // Quality picks the B, A or S growth column, multiplies base stats by 1, 1.2 or 1.4, and
        // sets the skin to 1, 2 or 3.
        switch (_InfoHr.quality)
        {
            case 0:
                iHP = _itemStart.ihpB;
                iAtk = _itemStart.iatkB;
                iArmor = _itemStart.iarmorB;
                curHP = _StatHr.curHP;
                curAtk = _StatHr.curAtk;
                curArmor = _StatHr.curArmor;
                idChangeSkin = 1;
                break;
            case 1:
                iHP = _itemStart.ihpA;
                iAtk = _itemStart.iatkA;
                iArmor = _itemStart.iarmorA;
                curHP = _StatHr.curHP * 1.2f;
                curAtk = _StatHr.curAtk * 1.2f;
                curArmor = _StatHr.curArmor * 1.2f;
                idChangeSkin = 2;
                break;
            case 2:
                iHP = _itemStart.ihpS;
                iAtk = _itemStart.iatkS;
                iArmor = _itemStart.iarmorS;
                curHP = _StatHr.curHP * 1.4f;
                curAtk = _StatHr.curAtk * 1.4f;
                curArmor = _StatHr.curArmor * 1.4f;
                idChangeSkin = 3;
                break;

        }

        float _hp = hp + (GameManager.levelHero[idHr] - 1) * iHP + curHP;
        float _atk = atk + (GameManager.levelHero[idHr] - 1) * iAtk + curAtk;
        float _armor = armor + (GameManager.levelHero[idHr] - 1) * iArmor + curArmor;
        float _speed = speed;

        _StatHr.hp = (int)(_hp + _hp * percentHp / 100);
        _StatHr.attack = (int)(_atk + _atk * percentAtk / 100);
        _StatHr.armor = (int)(_armor + _armor * percentArmor / 100);
        // Example: crit 90 plus curCrit 30 at divisor 300 gives 30 * 120 / 300 = 12. A higher
        // level bracket lowers the result for the same points.
        _StatHr.dodge = 25f * (dodge + _StatHr.curDodge) / capAll[indexCap];
        _StatHr.crit = 30f * (crit + _StatHr.curCrit) / capAll[indexCap];
        _StatHr.antiMagic = 30f * (antiMagic + _StatHr.curAntiMagic) / capAll[indexCap];
        _StatHr.timecd = (int)(timeCd + (GameManager.levelHero[idHr] - 1) * _StatHr.iTimecd + _StatHr.curTimecd);
        // Hero 1 gains speed and attack speed from its skill index 3 level; for example, level 5
        // adds 18 speed and 64 attack speed. When a gameplay UI is assigned, its passive-skill
        // challenge switches this off. Without a UI the bonus always applies.
        if (_UIGamePlay != null)
        {
            if (!_UIGamePlay.isChallengeSkillPassive && idHr == 1)
            {
                _speed += _InfoHr.lvlSk[3] * 2.6f + 5;
                atkSpeed += _InfoHr.lvlSk[3] * 8.4f + 22;
            }
        }
        else
        {
            if (idHr == 1)
            {
                _speed += _InfoHr.lvlSk[3] * 2.6f + 5;
                atkSpeed += _InfoHr.lvlSk[3] * 8.4f + 22;
            }
        }

        // The speed percentage is truncated before adding. speedTrust is speed / 150 + curSpeed /
        // 110, capped at 3.5; for example, 300 and 110 give 3.
        _StatHr.speed = _speed + (int)(_speed * percentSpeed / 100);
        speedTrust = _StatHr.speed / 150f + _StatHr.curSpeed / 110f;
        if (speedTrust > 3.5f)
        {
            speedTrust = 3.5f;
        }
        curAtkSpeed = atkSpeed + atkSpeed * percentAtkSpeed / 100;
        // While GameManager.Tutorial is 0, the hero gets fixed extra attack speed, hp and attack.
        if ((int)GameManager.Tutorial == 0)
        {
            curAtkSpeed += 120;
            _StatHr.hp += 1500;
            _StatHr.attack += 200;
        }
        // Converts points to a multiplier, so 250 points give 1.25.
        _StatHr.atkSpeed = 1f + curAtkSpeed / 1000f;
        // Each active challenge removes a percentage of the finished stat. Crit and dodge instead
        // lose flat points and are clamped at 0.
        if (_UIGamePlay != null)
        {
            if (_UIGamePlay.isChallengeHp)
            {
                _StatHr.hp = (int)(_StatHr.hp - _StatHr.hp * _UIGamePlay.percentDesHp / 100);
            }
            if (_UIGamePlay.isChallengeAtkSpd)
            {
                // _StatHr.atkSpeed is recomputed because it was derived from the old curAtkSpeed.
                curAtkSpeed = (int)(curAtkSpeed - curAtkSpeed * _UIGamePlay.percentDesAtkSpd / 100);
                _StatHr.atkSpeed = 1f + curAtkSpeed / 1000f;
            }
            if (_UIGamePlay.isChallengeAtk)
            {
                _StatHr.attack = _StatHr.attack - _StatHr.attack * _UIGamePlay.percentDesAtk / 100;
            }
            if (_UIGamePlay.isChallengeSpd)
            {
                speed = (int)(speed - speed * _UIGamePlay.percentDesSpd / 100);
            }
            if (_UIGamePlay.isChallengeArmor)
            {
                _StatHr.armor = (int)(_StatHr.armor - _StatHr.armor * _UIGamePlay.percentDesArmor / 100);
            }
            if (_UIGamePlay.isChallengeCrit)
            {
                _StatHr.crit -= _UIGamePlay.percentDesCrit;
                if (_StatHr.crit < 0)
                {
                    _StatHr.crit = 0;
                }
            }
            if (_UIGamePlay.isChallengeDodge)
            {

                _StatHr.dodge -= _UIGamePlay.percentDesDodge;
                if (_StatHr.dodge < 0)
                {
                    _StatHr.dodge = 0;
                }
            }
        }
    }
    /// <summary>
    /// Thresholds are cumulative, so 6 pieces of one level get all three set bonuses and also
    /// update the mission.
    /// </summary>
    private void CalculateSet()
    {
        for (int i = 0; i < dem.Length; i++)
        {
            if (dem[i] >= 2)
            {
                CongSet(i, 0);
            }
            if (dem[i] >= 4)
            {
                CongSet(i, 1);
            }
            if (dem[i] >= 6)
            {
                CongSet(i, 2);
                CheckMissionSystem(i);
            }
        }
    }
    /// <summary>
    /// Assigns, rather than adds, mission 62's progress. levelID 0 gives 1, 1 to 2 gives 6, and 3
    /// to 4 gives 11; levelID 5 and above leave it unchanged.
    /// </summary>
    private void CheckMissionSystem(int levelID)
    {
        MissionMain mainMission = DataController.GetMissionMainByID(62);
        if(levelID < 1)
        {
            mainMission.progress = 1;
        }
        else if(levelID<3)
        {
            mainMission.progress = 6;
        }
        else if(levelID <5)
        {
            mainMission.progress = 11;
        }
    }
    /// <summary>
    /// GameManager.idCsSet picks which stat the bonus raises and CsSetItem gives the amount. An id
    /// outside 0 to 7 adds nothing, and the atk bonus is truncated to int.
    /// </summary>
    private void CongSet(int levelID, int combo)
    {
        switch (GameManager.idCsSet[levelID][combo])
        {
            case 0:
                atk += (int)GameManager.CsSetItem[levelID][combo];
                break;
            case 1:
                hp += GameManager.CsSetItem[levelID][combo];
                break;
            case 2:
                speed += GameManager.CsSetItem[levelID][combo];
                break;
            case 3:
                crit += GameManager.CsSetItem[levelID][combo];
                break;
            case 4:
                armor += GameManager.CsSetItem[levelID][combo];
                break;
            case 5:
                antiMagic += GameManager.CsSetItem[levelID][combo];
                break;
            case 6:
                atkSpeed += GameManager.CsSetItem[levelID][combo];
                break;
            case 7:
                dodge += GameManager.CsSetItem[levelID][combo];
                break;
        }
    }
    /// <summary>
    /// Support talent 12 first adds a truncated 5%, then the item challenge cuts by percentDesItem.
    /// For example, hp 1000 with a 20% cut becomes 1050, then 840.
    /// </summary>
    public void ChallengeItem()
    {
        if (GameManager.levelTalentSupportFake[12] > 0)
        {
            hp = (int)(hp + hp * 5 / 100);
            atk = (int)(atk + atk * 5 / 100);
            armor = (int)(armor + armor * 5 / 100);
            antiMagic = (int)(antiMagic + antiMagic * 5 / 100);
            dodge = (int)(dodge + dodge * 5 / 100);
            speed = (int)(speed + speed * 5 / 100);
            atkSpeed = (int)(atkSpeed + atkSpeed * 5 / 100);
            crit = (int)(crit + crit * 5 / 100);
        }
        if (_UIGamePlay!=null&&_UIGamePlay.isChallengeItem)
        {
            hp = (int)(hp - hp * _UIGamePlay.percentDesItem / 100);
            atk = (int)(atk - atk * _UIGamePlay.percentDesItem / 100);
            armor = (int)(armor - armor * _UIGamePlay.percentDesItem / 100);
            antiMagic = (int)(antiMagic - antiMagic * _UIGamePlay.percentDesItem / 100);
            dodge = (int)(dodge - dodge * _UIGamePlay.percentDesItem / 100);
            speed = (int)(speed - speed * _UIGamePlay.percentDesItem / 100);
            atkSpeed = (int)(atkSpeed - atkSpeed * _UIGamePlay.percentDesItem / 100);
            crit = (int)(crit - crit * _UIGamePlay.percentDesItem / 100);
        }
    }

    /// <summary>
    /// Adds one awakening step's attack, armor, hp, attack speed, speed, crit and dodge, and logs
    /// every call.
    /// </summary>
    private void CongAwekening(int idHr, int _quality, int _levelquality)
    {
        Debug.Log(idHr + " - " + _quality + " - " + _levelquality);
        HeroQualityAttribute _itemAw = DataController.GetQualityAttributeHeroByID(idHr, _quality, _levelquality);
        atk += _itemAw.attack;
        armor += _itemAw.armor;
        hp += _itemAw.hp;
        atkSpeed += _itemAw.atkSpeed;
        speed += _itemAw.speed;
        crit += _itemAw.crit;
        dodge += _itemAw.dodge;
    }
    /// <summary>
    /// Stores the levelID of a type 1 item.
    /// </summary>
    void SetRedItem(int _levelRedItem)
    {
        idRedItem = _levelRedItem;
    }
}
