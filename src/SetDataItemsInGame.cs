/*
 * Rolls the random stats and shop price of one item instance from its ItemController template.
 * RandomStatItem is the entry point: it zeroes every stat, and unless the type is 2 it copies the
 * fixed main stats for the type and rolls one sub-stat. Colour 2 items also get a second, distinct
 * sub-stat and a special bonus, and then a currency and price are picked. The three jagged tables
 * are indexed by item type, so the type must be 0 to 8.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SetDataItemsInGame : MonoBehaviour {



    public int idSubStat;
    public int idSubStat2;
    public int idSpecial;
    public int percentSpecial;

    public int subATK;
    public int ATK;

    public int subArmor;
    public int Armor;

    public float subAntiMagic;
    public float subSpeed;
    public float subAtkSpeed;
    public float subDodge;
    public float subHP;

    public float AntiMagic;
    public float Speed;
    public float AtkSpeed;
    public float HP;
    public float Crit;
    public float CritDamage;
    public float Dodge;
    public float subCrit;


    ItemController itemGet;

    //random price in shop
    public int idPrice;
    public int valuePriceShop;

    /// <summary>
    /// Lists the special bonus ids each item type can roll; rows 1 and 2 hold a single zero.
    /// </summary>
    int[][] SpecialFollowType = new int[][] 
    {
        new int[] {0, 3, 12, 14 },
        new int[1],
        new int[1],
        new int[] {1, 2, 7, 9, 10},
        new int[] {5, 11, 12},
        new int[] {0, 3, 9, 10, 12, 15},
        new int[] {2, 4, 7, 10, 11, 13},
        new int[] {1, 2, 5, 7, 9, 10},
        new int[] {1, 2, 4, 7, 9, 13}
    };



    /// <summary>
    /// Cumulative roll thresholds out of 100 that match SpecialFollowType by position; for type 3,
    /// rolls below 20 pick id 1, rolls below 40 pick id 2, and so on.
    /// </summary>
    float[][] percentSpecialFollowType = new float[][]
    {
        new float[] {40, 50, 80, 100},
        new float[1],
        new float[1],
        new float[] {20, 40, 60, 80, 100},
        new float[] {25, 30, 100},
        new float[] {20, 39, 59, 79, 80, 100},
        new float[] {25, 50, 73, 98, 99, 100},
        new float[] {20, 40, 41, 61, 81, 100},
        new float[] {20, 40, 60, 80, 99, 100}
    };

    /// <summary>
    /// Sub-stat ids each type can roll, matching SetRandomSubStat: 0 attack, 1 HP, 2 armor, 3
    /// attack speed, 4 speed, 5 anti-magic, 6 dodge, 7 crit.
    /// </summary>
    int[][] SubFollowType = new int[][]
    {
        new int[] {0, 3, 7},
        new int[1],
        new int[1],
        new int[] {1, 2, 3, 4},
        new int[] {0, 1, 2, 4},
        new int[] {1, 2, 4, 6},
        new int[] {0, 1, 2, 4},
        new int[] {2, 3, 4, 6},
        new int[] {1, 2, 3, 6}
    };


    public void RandomStatItem(ItemController _it)
    {
        // The template is kept in itemGet because the helper methods read it without taking
        // arguments.
        itemGet = _it;
        ATK = 0;
        Armor = 0;
        AntiMagic = 0;
        Speed = 0;
        AtkSpeed = 0;
        HP = 0;
        Dodge = 0;
        Crit = 0f;
        CritDamage = 0;

        subATK = 0;
        subArmor = 0;
        subAntiMagic = 0;
        subSpeed = 0;
        subAtkSpeed = 0;
        subDodge = 0;
        subHP = 0;
        subCrit = 0f;

        percentSpecial = 0;
        idSpecial = 0;

        // Type 2 items keep every stat at zero and get no price roll.
        if (itemGet.type != 2)
        {
            SetStatItem();
            SetNumberSpecial();
            GetPrice();
        }


    }

    void SetStatItem()
    {
        // Main stats are copied from the template, with attack, armor and crit truncated to whole
        // numbers. Types without a case keep zero.
        switch(itemGet.type)
        {
            case 0:
                ATK = (int)itemGet.ATK;
                Crit = (int)itemGet.Crit;
                HP = itemGet.HP;
                Armor = (int)itemGet.Armor;
                AtkSpeed = itemGet.AtkSpeed;
                break;
            case 2:
                break;
            case 3:
                Armor = (int)itemGet.Armor;
                ATK = (int)itemGet.ATK;
                break;
            case 4:
                CritDamage = itemGet.CritDamage;
                ATK = (int)itemGet.ATK;
                break;
            case 5:
                Armor = (int)itemGet.Armor;
                AtkSpeed = itemGet.AtkSpeed;
                break;
            case 6:
                AntiMagic = itemGet.AntiMagic;
                HP = itemGet.HP;
                break;
            case 7:
                HP = itemGet.HP;
                Armor = (int)itemGet.Armor;
                break;
            case 8:
                Armor = (int)itemGet.Armor;
                Speed = itemGet.Speed;
                break;
        }
    }

    /// <summary>
    /// Scratch list of the sub-stat ids left after the first roll, reused between calls.
    /// </summary>
    List<int> listFake = new List<int>();
    void SetNumberSpecial()
    {
        // Cleared first so that candidates from an earlier roll do not carry over.
        listFake.Clear();


        // Int Random.Range excludes its upper bound, so any position in the row can be picked.
        int r = Random.Range(0, SubFollowType[itemGet.type].Length);
        idSubStat = SubFollowType[itemGet.type][r];


        SetRandomSubStat(idSubStat);


        //set special
        if (itemGet.colour == 2)
        {
            // The second sub-stat is drawn from the row without the first pick, and the rows
            // repeat no ids, so the two sub-stats always differ.
            for(int i = 0; i < SubFollowType[itemGet.type].Length; i++)
            {
                if(idSubStat != SubFollowType[itemGet.type][i])
                {
                    listFake.Add(SubFollowType[itemGet.type][i]);
                }
            }

            int r2 = Random.Range(0, listFake.Count);

            idSubStat2 = listFake[r2];

            SetRandomSubStat(idSubStat2);



            // One roll is checked against the cumulative thresholds in order. For type 3, a roll
            // of 45 fails 20 and 40, passes 60, and gives SpecialFollowType[3][2], which is id 2.
            float percentRandom = Random.Range(0f, 100f);
            if(percentRandom < percentSpecialFollowType[itemGet.type][0])
            {
                idSpecial = SpecialFollowType[itemGet.type][0];
            }
            else if(percentRandom < percentSpecialFollowType[itemGet.type][1])
            {
                idSpecial = SpecialFollowType[itemGet.type][1];
            }
            else if (percentRandom < percentSpecialFollowType[itemGet.type][2])
            {
                idSpecial = SpecialFollowType[itemGet.type][2];
            }
            else if (percentRandom < percentSpecialFollowType[itemGet.type][3])
            {
                idSpecial = SpecialFollowType[itemGet.type][3];
            }
            else if (percentRandom < percentSpecialFollowType[itemGet.type][4])
            {
                idSpecial = SpecialFollowType[itemGet.type][4];
            }
            else if (percentRandom < percentSpecialFollowType[itemGet.type][5])
            {
                idSpecial = SpecialFollowType[itemGet.type][5];
            }

            // The percent range depends on the chosen id, so it is rolled only after idSpecial is
            // set.
            SetRandomPercentSpecial();
        }
    }

    /// <summary>
    /// Sub-stat ranges come from template strings in min-max form, and adding 1 makes the max
    /// inclusive, so 5-10 yields 5 to 10. Non-numeric parts make int.Parse throw.
    /// </summary>
    void SetRandomSubStat(int _idSub)
    {
        switch (_idSub)
        {
            case 0:
                string[] statATK = itemGet.stringsubATK.Split('-');
                subATK = Random.Range(int.Parse(statATK[0]), int.Parse(statATK[1]) + 1);
                break;
            case 1:
                string[] statHP = itemGet.stringsubHP.Split('-');
                subHP = Random.Range(int.Parse(statHP[0]), int.Parse(statHP[1]) + 1);
                break;
            case 2:
                string[] statArmor = itemGet.stringsubArmor.Split('-');
                subArmor = Random.Range(int.Parse(statArmor[0]), int.Parse(statArmor[1]) + 1);
                break;
            case 3:
                string[] statAtkSpeed = itemGet.stringsubAtkSpeed.Split('-');
                subAtkSpeed = Random.Range(int.Parse(statAtkSpeed[0]), int.Parse(statAtkSpeed[1]) + 1);
                break;
            case 4:
                string[] statSpeed = itemGet.stringsubSpeed.Split('-');
                subSpeed = Random.Range(int.Parse(statSpeed[0]), int.Parse(statSpeed[1]) + 1);
                break;
            case 5:
                string[] statAntiMagic = itemGet.stringsubAntiMagic.Split('-');
                subAntiMagic = Random.Range(int.Parse(statAntiMagic[0]), int.Parse(statAntiMagic[1]) + 1);
                break;
            case 6:
                string[] statDodge = itemGet.stringsubDodge.Split('-');
                subDodge = Random.Range(int.Parse(statDodge[0]), int.Parse(statDodge[1]) + 1);
                break;
            case 7:
                string[] statCrit = itemGet.stringsubCrit.Split('-');
                subCrit = Random.Range(int.Parse(statCrit[0]), int.Parse(statCrit[1]) + 1);
                break;
        }
    }

    void SetRandomPercentSpecial()
    {
        // These ranges use int Random.Range, so the upper number is exclusive and Random.Range(2,
        // 6) gives 2 to 5. Ids 1, 2 and 7 roll higher on type 3 and higher still on type 7.
        switch (idSpecial)
        {
            case 0:
                percentSpecial = Random.Range(2, 6);
                break;
            case 1:
                if (itemGet.type == 3)
                {
                    percentSpecial = Random.Range(7, 13);
                }
                else if (itemGet.type == 7)
                {
                    percentSpecial = Random.Range(10, 21);
                }
                else
                {
                    percentSpecial = Random.Range(4, 9);
                }
                break;
            case 2:
                if (itemGet.type == 3)
                {
                    percentSpecial = Random.Range(7, 13);
                }
                else if (itemGet.type == 7)
                {
                    percentSpecial = Random.Range(10, 21);
                }
                else
                {
                    percentSpecial = Random.Range(4, 9);
                }
                break;
            case 3:
                percentSpecial = Random.Range(10, 21);
                break;
            case 4:
                percentSpecial = Random.Range(3, 6);
                break;
            case 5:
                percentSpecial = Random.Range(10, 21);
                break;
            case 7:
                if (itemGet.type == 3)
                {
                    percentSpecial = Random.Range(7, 13);
                }
                else if (itemGet.type == 7)
                {
                    percentSpecial = Random.Range(10, 21);
                }
                else
                {
                    percentSpecial = Random.Range(4, 9);
                }
                break;
            case 9:
                percentSpecial = Random.Range(5, 21);
                break;
            case 10:
                percentSpecial = Random.Range(10, 26);
                break;
            case 11:
                percentSpecial = Random.Range(2, 11);
                break;
            case 12:
                percentSpecial = Random.Range(20, 41);
                break;
            case 13:
                percentSpecial = Random.Range(10, 21);
                break;
            case 14:
                percentSpecial = Random.Range(20, 26);
                break;
            case 15:
                percentSpecial = Random.Range(1, 4);
                break;           
        }
    }


    /// <summary>
    /// Picks one of two currencies at random, then a base price by the item's levelID tier: below
    /// 1, below 3 or below 5.
    /// </summary>
    public void GetPrice()
    {
        idPrice = Random.Range(0, 2);

        if(itemGet.levelID < 1)
        {
            if(idPrice == 0)
            {
                SetValuePrice(3000, 3600, 1500);
            }
            else
            {
                SetValuePrice(150, 180, 75);
            }
        }
        else if(itemGet.levelID < 3)
        {
            if(idPrice == 0)
            {
                SetValuePrice(5850, 7425, 3600);
            }
            else
            {
                SetValuePrice(292, 371, 180);
            }
        }
        else if(itemGet.levelID < 5)
        {
            if(idPrice == 0)
            {
                SetValuePrice(9000, 7800, 6000);
            }
            else
            {
                SetValuePrice(450, 390, 300);
            }
        }
    }


    /// <summary>
    /// Type 0 takes the first price, types 4 and 6 the second, and all other types the third. The
    /// result is then scaled by 90 to 119 percent with integer math, so 3000 times 105 over 100
    /// gives 3150.
    /// </summary>
    void SetValuePrice(int priceWp, int priceAccessory, int priceArmor)
    {
        if(itemGet.type == 0)
        {
            valuePriceShop = priceWp;
        }
        else if(itemGet.type == 4 || itemGet.type == 6)
        {
            valuePriceShop = priceAccessory;
        }
        else
        {
            valuePriceShop = priceArmor;
        }

        // The multiplication happens before the division, so the percentage is not lost to integer
        // truncation.
        valuePriceShop = valuePriceShop * Random.Range(90, 120) / 100;
    }

}
