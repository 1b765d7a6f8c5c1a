/*
 * Computes one hero's final combat stats from equipped items, set bonuses, talents, awakening
 * tiers, quality and level. SetDataInfo is the entry point: it clears the accumulators, sums each
 * bag item worn by the hero, then calls CalculateSet and ChallengeItem before talents are added,
 * so their multipliers touch only item and set values. It then adds awakening stats, picks
 * per-level growth by quality and writes the sum fields that callers read.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SetDataHeroes : MonoBehaviour
{
	public int idChangeSkin = -1;
	public float atk;
	public float armor;

	public int percentAtk;
	public int percentHp;
	public int percentArmor;
	public int percentCritRate;
	public int percentSpeed;
	public int percentAntiMagic;
	public int percentDodge;
	public int percentExp;
	public int percentGold;
	public int percentCDSkill;
	public int percentCritDamage;
	public int percentAtkAfter;
    public int percentReduceTimeEff;
    public int percentAtkSpeed;
    /// <summary>
    /// This is the percent cut applied to item stats when isChallengeItem is set. Unlike the other
    /// percentages, SetDataInfo does not clear it, so its value must come from outside.
    /// </summary>
    public int percentDesItem;

	public float hp;
	public float crit;
	public float critDamage;
	public float speed;
	public float atkSpeed;
	public float antiMagic;
	public float dodge;
	public float timeCd;

	public int sumAtk;
	public float sumArmor;
	public float sumHp;
	public float sumCrit;
	public float sumSpeed;
	public float sumAtkSpeed;
	public float sumAntiMagic;
	public float sumDodge;
	public float sumTimeCd;


	/// <summary>
	/// Counts equipped set pieces per item levelID; it has nine slots, so levelID must be 0 to 8.
	/// </summary>
	int[] dem = new int[9];
	/// <summary>
	/// Holds the highest awakening level for quality tiers 0, 1 and 2, and the awakening loop stops
	/// each tier at this level inclusive.
	/// </summary>
	int[] levelMax = new int[] { 5, 5, 10};
	ItemController itemAll;

	private float iHP;
	private float iAtk;
	private float iArmor;
	private float curHP;
	private float curAtk;
	private float curArmor;

	public bool isChallengeItem;

	public void SetDataInfo(int idHr)
	{
		// Every accumulator is zeroed so that repeated calls for the same hero or another hero do
		// not stack.
		hp = 0;
		atk = 0;
		crit = 0;
		critDamage = 0;
		armor = 0;
		antiMagic = 0;
		dodge = 0;
		speed = 0;
		atkSpeed = 0;
        timeCd = 0;

        percentAtk = 0;
        percentHp = 0;
        percentArmor = 0;
        percentCritRate = 0;
        percentSpeed = 0;
        percentAntiMagic = 0;
        percentDodge = 0;
        percentExp = 0;
        percentGold = 0;
        percentCDSkill = 0;
        percentCritDamage = 0;
        percentAtkAfter = 0;
        percentReduceTimeEff = 0;
        percentAtkSpeed = 0;

        for (int i = 0; i < dem.Length; i++)
        {
            dem[i] = 0;
        }

        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            // An item counts only when its isUse equals idHr.
            if(DataController.ItemBags[i].isUse == idHr)
            {

            itemAll = DataController.GetListItemByID(DataController.ItemBags[i].ItemID);

                    hp += itemAll.HP + itemAll.subHP;
                    // ATK and armor are truncated to whole numbers per item before adding, while
                    // the other stats keep their fractions.
                    atk += (int)(itemAll.ATK + itemAll.subATK);
                    armor += (int)(itemAll.Armor + itemAll.subArmor);
                    antiMagic += (itemAll.AntiMagic + itemAll.subAntiMagic);
                    dodge += (itemAll.Dodge + itemAll.subDodge);
                    speed += (itemAll.Speed + itemAll.subSpeed);
                    atkSpeed += (itemAll.AtkSpeed + itemAll.subAtkSpeed);
                    crit += (itemAll.Crit + itemAll.subCrit);
                    critDamage += itemAll.CritDamage;

            // Only colour 2 items carry a special percent, and ids 6 and 8 have no case, so they
            // add nothing.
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

            // Item types above 2 count toward sets, grouped by levelID.
            if (itemAll.type > 2)
            {
                dem[itemAll.levelID]++;
            }
            }
        }



        // Set and challenge adjustments run before talents, so the 15 percent boost and the
        // challenge cut scale only item and set values.
        CalculateSet();
        ChallengeItem();

        // Talent levels add bonuses per level; attack talent level 3 at index 1 adds 36 attack.
        // atkSpeed is kept in thousandths, so 30 per level means 0.03.
        atkSpeed += GameManager.levelTalentAtkFake[0] * 30;
        atk += GameManager.levelTalentAtkFake[1] * 12;
        percentCritRate += GameManager.levelTalentAtkFake[6] * 15;
        percentAtk += GameManager.levelTalentAtkFake[7] * 10;
        percentAtkSpeed += GameManager.levelTalentAtkFake[8] * 3;
        // percentCritDamage is added here as flat crit damage, not as a multiplier.
        critDamage += GameManager.levelTalentAtkFake[12] * 50 + percentCritDamage;


        hp += GameManager.levelTalentDefFake[0] * 100;
        armor += GameManager.levelTalentDefFake[1] * 7;
        percentSpeed += GameManager.levelTalentDefFake[2] * 5;

        percentAntiMagic += GameManager.levelTalentDefFake[5] * 12;
        percentDodge += GameManager.levelTalentDefFake[6] * 10;

        // One defence talent index raises both the armor and the HP percent by 20 per level.
        percentArmor += GameManager.levelTalentDefFake[11] * 20;
        percentHp += GameManager.levelTalentDefFake[11] * 20;


        percentExp += GameManager.levelTalentSupportFake[0] * 15;
        percentGold += GameManager.levelTalentSupportFake[1] * 10;
        percentHp += GameManager.levelTalentSupportFake[4] * 5;
        timeCd += GameManager.levelTalentSupportFake[9] * 15;

        // The percentages apply before awakening stats are added, so awakening crit and dodge are
        // not scaled. For example, crit 20 with percentCritRate 15 gives 23.
        crit = (int)(crit + crit * percentCritRate / 100f);
        dodge = (int)(dodge + dodge * percentDodge / 100f);
        antiMagic = (int)(antiMagic + antiMagic * percentAntiMagic / 100f);


        HeroInfo infoHr = DataController.GetHeroByID(idHr);
        HeroStat statHr = DataController.GetStatHeroByID(idHr);
        HeroAttribute attributeHs = DataController.GetAttributeHeroByID(idHr);


        //Congawekening
        for (int i = 0; i <= infoHr.quality; i++)
        {
            // Every tier up to the hero's quality is applied at the hero's current levelQuality,
            // capped by levelMax: quality 1 with levelQuality 3 applies levels 0 to 3 of tiers 0
            // and 1, eight calls in all.
            for(int j = 0; j < infoHr.levelQuality + 1; j++)
            {
                if(j < levelMax[i] + 1)
                {
                    CongAwekening(idHr, i, j);
                }
            }
        }



        // Quality picks the growth column (B, A, S for 0, 1, 2) and scales the base stats by 1,
        // 1.2 or 1.4.
        switch (infoHr.quality)
        {
            case 0:
                iHP = attributeHs.ihpB;
                iAtk = attributeHs.iatkB;
                iArmor = attributeHs.iarmorB;

                curHP = statHr.curHP;
                curAtk = statHr.curAtk;
                curArmor = statHr.curArmor;
                break;
            case 1:
                iHP = attributeHs.ihpA;
                iAtk = attributeHs.iatkA;
                iArmor = attributeHs.iarmorA;

                curHP = statHr.curHP * 1.2f;
                curAtk = statHr.curAtk * 1.2f;
                curArmor = statHr.curArmor * 1.2f;
                break;
            case 2:
                iHP = attributeHs.ihpS;
                iAtk = attributeHs.iatkS;
                iArmor = attributeHs.iarmorS;

                curHP = statHr.curHP * 1.4f;
                curAtk = statHr.curAtk * 1.4f;
                curArmor = statHr.curArmor * 1.4f;
                break;
        }

        int levelHr = GameManager.levelHero[idHr];
        // Level is clamped to at least 1 so the growth term (levelHr - 1) never goes negative.
        if (levelHr < 1)
        {
            levelHr = 1;
        }
            
        // Each base is gear plus growth per level above 1 plus the quality-scaled base: hp 300,
        // level 10, iHP 20 and curHP 500 give 980.
        float fHp = hp + (levelHr - 1) * iHP + curHP;
        float fAtk = atk + (levelHr - 1) * iAtk + curAtk;
        float fArmor = armor + (levelHr - 1) * iArmor + curArmor;
        float fSpeed = speed + statHr.curSpeed;
        // Item attack speed is stored in thousandths and is converted to whole units here.
        float fAtkSpeed = statHr.curAtkSpeed + atkSpeed / 1000;



        // Percent bonuses apply to the whole base and the result is truncated, so 980 HP with
        // percentHp 10 gives 1078.
        sumHp = (int)(fHp + fHp * percentHp / 100);
        sumAtk = (int)(fAtk + fAtk * percentAtk / 100);
        sumArmor = (int)(fArmor + fArmor * percentArmor / 100);
        // Only the percentage part of speed is truncated, so a fractional base speed is kept.
        sumSpeed = fSpeed + (int)(fSpeed * percentSpeed / 100);
        // The attack-speed percentage is taken of statHr.atkSpeed, not of fAtkSpeed.
        sumAtkSpeed = fAtkSpeed + statHr.atkSpeed * percentAtkSpeed / 100;

        sumCrit = crit + statHr.curCrit;
        sumAntiMagic = antiMagic + statHr.curAntiMagic;
        sumDodge = dodge + statHr.curDodge;
        // The cooldown stat grows by iTimecd per level above 1 on top of the talent value.
        sumTimeCd = timeCd + statHr.curTimecd + (levelHr - 1) * statHr.iTimecd;

	}


	/// <summary>
	/// Set bonuses stack: 2, 4 and 6 pieces of one levelID unlock combos 0, 1 and 2, so five pieces
	/// give combos 0 and 1.
	/// </summary>
	void CalculateSet()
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
                // A full six-piece set also updates mission 62.
                CheckMissionSystem(i);
            }
        }
	}

    /// <summary>
    /// Sets mission 62 progress from the levelID of the completed set: 0 gives 1, 1 or 2 give 6,
    /// and 3 or 4 give 11. Higher levelIDs leave it unchanged.
    /// </summary>
    void CheckMissionSystem(int levelID)
    {


        MissionMain _missionMain62 = DataController.GetMissionMainByID(62);
        if(levelID < 1)
        {
            _missionMain62.progress = 1;
        }
        else if(levelID < 3)
        {
            _missionMain62.progress = 6;
        }
        else if(levelID < 5)
        {
            _missionMain62.progress = 11;
        }
    }


	/// <summary>
	/// idCsSet chooses which stat a combo raises and CsSetItem gives the amount, both indexed by
	/// levelID and then combo. Stat ids without a case add nothing.
	/// </summary>
	void CongSet(int levelID, int combo)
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
	/// With support talent 12 learned, item and set stats rise 15 percent and are truncated, so atk
	/// 100 becomes 115. With isChallengeItem set, they then drop by percentDesItem percent of the
	/// already raised values.
	/// </summary>
	public void ChallengeItem()
	{
		if(GameManager.levelTalentSupportFake[12] > 0)
		{
            hp = (int)(hp + hp * 15f / 100f);
            atk = (int)(atk + atk * 15f / 100f);
            armor = (int)(armor + armor * 15f / 100f);
            antiMagic = (int)(antiMagic + antiMagic * 15f / 100f);
            dodge = (int)(dodge + dodge * 15f / 100f);
            speed = (int)(speed + speed * 15f / 100f);
            atkSpeed = (int)(atkSpeed + atkSpeed * 15f / 100f);
            crit = (int)(crit + crit * 15f / 100f);
		}


		if (isChallengeItem)
		{
            hp = (int)(hp - hp * percentDesItem / 100f);
            atk = (int)(atk - atk * percentDesItem / 100f);
            armor = (int)(armor - armor * percentDesItem / 100f);
            antiMagic = (int)(antiMagic - antiMagic * percentDesItem / 100f);
            dodge = (int)(dodge - dodge * percentDesItem / 100f);
            speed = (int)(speed - speed * percentDesItem / 100f);
            atkSpeed = (int)(atkSpeed - atkSpeed * percentDesItem / 100f);
            crit = (int)(crit - crit * percentDesItem / 100f);
		}


	}







    //add status congawekening
    void CongAwekening(int idHr, int _quality, int _levelquality)
    {
        Debug.Log(_quality + " - " + _levelquality);
        // Adds the flat stats of one awakening record for the given tier and level.
        HeroQualityAttribute heroQA = DataController.GetQualityAttributeHeroByID(idHr, _quality, _levelquality);

        Debug.Log(heroQA);

        atk += heroQA.attack;
        armor += heroQA.armor;
        hp += heroQA.hp;
        atkSpeed += heroQA.atkSpeed;
        speed += heroQA.speed;
        crit += heroQA.crit;
        dodge += heroQA.dodge;


    }
}
