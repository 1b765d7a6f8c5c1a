/*
 * Defines three item shapes. Items mirrors one row of the item table exactly as CSVReader parses
 * it, ItemController is the serializable item that the game keeps in DataController.Items, and
 * ItemsRefresh is a serializable item record with extra shop-related fields. CSVReader's Awake
 * turns each Items into an ItemController, renaming and reordering fields along the way. Both
 * Create factories copy every argument into the field of the same name, without checks or derived
 * values.
 */
using UnityEngine;

[System.Serializable]
public class ItemController
{
    public int ItemID;
    public int type;
    public int levelID;
    public int colour;
    public int heroID;
    public int levelItem;
    /// <summary>
    /// Holds the table's levelWear value when CSVReader builds the item.
    /// </summary>
    public int requied;
    /// <summary>
    /// Set to -1 for every item built from the table.
    /// </summary>
    public int isUse;
    public int posList;
    public string nameImage;
    public float HP;
    public float ATK;
    public float Armor;
    public float AntiMagic;
    public float Speed;
    public float AtkSpeed;
    public float Dodge;
    public float Crit;
    public float CritDamage;
    /// <summary>
    /// Numeric sub stats, all 0 after loading; subATK and subArmor are ints, while the other six
    /// are floats.
    /// </summary>
    public int subATK;
    public int subArmor;
    public float subAntiMagic;
    public float subSpeed;
    public float subAtkSpeed;
    public float subDodge;
    public float subHP;
    public float subCrit;
    /// <summary>
    /// The table's sub-stat cells, one per stat, kept as unparsed text.
    /// </summary>
    public string stringsubATK;
    public string stringsubArmor;
    public string stringsubAntiMagic;
    public string stringsubSpeed;
    public string stringsubAtkSpeed;
    public string stringsubDodge;
    public string stringsubHP;
    public string stringsubCrit;
    /// <summary>
    /// Upgrade prices copied as text from upgradeCost and upgradeGem; nothing in this class parses
    /// them.
    /// </summary>
    public string priceUp;
    public string priceUpGem;
    public int priceSell;
    public int idSubStat;
    public int idSubStat2;
    public int idSpecial;
    public int percentSpecial;
    /// <summary>
    /// Material ids and counts kept as the table's text.
    /// </summary>
    public string idMaterial;
    public string numberMaterial;
    public int priceCraft;
    /// <summary>
    /// Starts at 0 for items built from the table.
    /// </summary>
    public int numberFailed;
    /// <summary>
    /// Parameter order differs from field order: subHP comes first among the numeric sub stats and
    /// stringsubHP first among the text ones, so positional calls must follow this signature, as
    /// CSVReader's call does.
    /// </summary>
    public static ItemController Create(int ItemID, int type, int levelID, int colour, int heroID, int levelItem, int requied, int isUse, int posList, string nameImage, float HP, float ATK, float Armor, float AntiMagic, float Speed, float AtkSpeed, float Dodge, float Crit, float CritDamage, float subHP, int subATK, int subArmor, float subAntiMagic, float subSpeed, float subAtkSpeed, float subDodge, float subCrit, string stringsubHP, string stringsubATK, string stringsubArmor, string stringsubAntiMagic, string stringsubSpeed, string stringsubAtkSpeed, string stringsubDodge, string stringsubCrit, string priceUp, string priceUpGem, int priceSell, int idSubStat, int idSubStat2, int idSpecial, int percentSpecial, string idMaterial, string numberMaterial, int priceCraft, int numberFailed)
    {

        return new ItemController()
        {
            ItemID = ItemID,
            type = type,
            levelID = levelID,
            colour = colour,
            heroID = heroID,
            levelItem = levelItem,
            requied = requied,
            isUse = isUse,
            posList = posList,
            nameImage = nameImage,
            HP = HP,
            ATK = ATK,
            Armor = Armor,
            AntiMagic = AntiMagic,
            Speed = Speed,
            AtkSpeed = AtkSpeed,
            Dodge = Dodge,
            Crit = Crit,
            CritDamage = CritDamage,
            subHP = subHP,
            subATK = subATK,
            subArmor = subArmor,
            subAntiMagic = subAntiMagic,
            subSpeed = subSpeed,
            subAtkSpeed = subAtkSpeed,
            subDodge = subDodge,
            subCrit = subCrit,
            stringsubHP = stringsubHP,
            stringsubATK = stringsubATK,
            stringsubArmor = stringsubArmor,
            stringsubAntiMagic = stringsubAntiMagic,
            stringsubSpeed = stringsubSpeed,
            stringsubAtkSpeed = stringsubAtkSpeed,
            stringsubDodge = stringsubDodge,
            stringsubCrit = stringsubCrit,
            priceUp = priceUp,
            priceUpGem = priceUpGem,
            priceSell = priceSell,
            idSubStat = idSubStat,
            idSubStat2 = idSubStat2,
            idSpecial = idSpecial,
            percentSpecial = percentSpecial,
            idMaterial = idMaterial,
            numberMaterial = numberMaterial,
            priceCraft = priceCraft,
            numberFailed = numberFailed,
        };
    }
}
/// <summary>
/// One item-table row as parsed. Property types follow the column parsing, so hp, dodge, atkspeed,
/// speed and critdamage hold whole numbers, while attack, armor, antimagic and crit are floats.
/// </summary>
public class Items
{
    /// <summary>
    /// Parameters are in column order 0 to 29. Here critSub comes before dodgeSub, unlike
    /// ItemController's field order, and Awake maps the two by name.
    /// </summary>
    public Items(int id, int itemType, int level, int color, string nameImage, int heroID, int hp, float attack, float armor, int dodge, int atkspeed, int speed, float antimagic, float crit, int critdamage, string hpSub, string attackSub, string armorSub, string atkSpeedSub, string speedSub, string antimagicSub, string critSub, string dodgeSub, int levelWear, string upgradeCost, string upgradeGem, int priceSell, string idMaterial, string numberMaterial, int priceCraft)
    {
        this.id = id;
        this.itemType = itemType;
        this.level = level;
        this.color = color;
        this.nameImage = nameImage;
        this.heroID = heroID;
        this.hp = hp;
        this.attack = attack;
        this.armor = armor;
        this.dodge = dodge;
        this.atkspeed = atkspeed;
        this.speed = speed;
        this.antimagic = antimagic;
        this.crit = crit;
        this.critdamage = critdamage;
        this.hpSub = hpSub;
        this.attackSub = attackSub;
        this.armorSub = armorSub;
        this.atkSpeedSub = atkSpeedSub;
        this.speedSub = speedSub;
        this.antimagicSub = antimagicSub;
        this.critSub = critSub;
        this.dodgeSub = dodgeSub;
        this.levelWear = levelWear;
        this.upgradeCost = upgradeCost;
        this.upgradeGem = upgradeGem;
        this.priceSell = priceSell;
        this.idMaterial = idMaterial;
        this.numberMaterial = numberMaterial;
        this.priceCraft = priceCraft;
    }

    public int id { get; set; }
    public int itemType { get; set; }
    public int level { get; set; }
    public int color { get; set; }
    public string nameImage { get; set; }
    public int heroID { get; set; }
    /// <summary>
    /// An int here, but Awake copies it into ItemController's float HP.
    /// </summary>
    public int hp { get; set; }
    public float attack { get; set; }
    public float armor { get; set; }
    public int dodge { get; set; }
    public int atkspeed { get; set; }
    public int speed { get; set; }
    public float antimagic { get; set; }
    public float crit { get; set; }
    public int critdamage { get; set; }
    public string hpSub { get; set; }
    public string attackSub { get; set; }
    public string armorSub { get; set; }
    public string atkSpeedSub { get; set; }
    public string speedSub { get; set; }
    public string antimagicSub { get; set; }
    public string critSub { get; set; }
    public string dodgeSub { get; set; }
    public int levelWear { get; set; }
    public string upgradeCost { get; set; }
    public string upgradeGem { get; set; }
    public int priceSell { get; set; }
    public string idMaterial { get; set; }
    public string numberMaterial { get; set; }
    public int priceCraft { get; set; }
}

/// <summary>
/// Has ItemController's fields except the stringsub, material, craft and numberFailed ones, and
/// adds typeShop, numberShop, soldOut, idPrice and valuePrice.
/// </summary>
[System.Serializable]
public class ItemsRefresh
{
    public int ItemID;
    public int typeShop;
    public int numberShop;
    public int type;
    public int levelID;
    public int colour;
    public int heroID;
    public int levelItem;
    public int requied;
    public int isUse;
    public int posList;
    public string nameImage;
    public float HP;
    public float ATK;
    public float Armor;
    public float AntiMagic;
    public float Speed;
    public float AtkSpeed;
    public float Dodge;
    public float Crit;
    public float CritDamage;
    public int subATK;
    public int subArmor;
    public float subAntiMagic;
    public float subSpeed;
    public float subAtkSpeed;
    public float subDodge;
    public float subHP;
    public float subCrit;
    public string priceUp;
    public string priceUpGem;
    public int priceSell;
    public int idSubStat;
    public int idSubStat2;
    public int idSpecial;
    public int percentSpecial;
    public int soldOut;
    public int idPrice;
    public int valuePrice;
    /// <summary>
    /// typeShop and numberShop come right after ItemID, subHP again leads the numeric sub stats,
    /// and soldOut, idPrice and valuePrice close the list; each argument goes into the field of the
    /// same name.
    /// </summary>
    public static ItemsRefresh Create(int ItemID, int typeShop, int numberShop, int type, int levelID, int colour, int heroID, int levelItem, int requied, int isUse, int posList, string nameImage, float HP, float ATK, float Armor, float AntiMagic, float Speed, float AtkSpeed, float Dodge, float Crit, float CritDamage, float subHP, int subATK, int subArmor, float subAntiMagic, float subSpeed, float subAtkSpeed, float subDodge, float subCrit, string priceUp, string priceUpGem, int priceSell, int idSubStat, int idSubStat2, int idSpecial, int percentSpecial, int soldOut, int idPrice, int valuePrice)
    {

        return new ItemsRefresh()
        {
            ItemID = ItemID,
            typeShop = typeShop,
            numberShop = numberShop,
            type = type,
            levelID = levelID,
            colour = colour,
            heroID = heroID,
            levelItem = levelItem,
            requied = requied,
            isUse = isUse,
            posList = posList,
            nameImage = nameImage,
            HP = HP,
            ATK = ATK,
            Armor = Armor,
            AntiMagic = AntiMagic,
            Speed = Speed,
            AtkSpeed = AtkSpeed,
            Dodge = Dodge,
            Crit = Crit,
            CritDamage = CritDamage,
            subHP = subHP,
            subATK = subATK,
            subArmor = subArmor,
            subAntiMagic = subAntiMagic,
            subSpeed = subSpeed,
            subAtkSpeed = subAtkSpeed,
            subDodge = subDodge,
            subCrit = subCrit,
            priceUp = priceUp,
            priceUpGem = priceUpGem,
            priceSell = priceSell,
            idSubStat = idSubStat,
            idSubStat2 = idSubStat2,
            idSpecial = idSpecial,
            percentSpecial = percentSpecial,
            soldOut = soldOut,
            idPrice = idPrice,
            valuePrice = valuePrice
        };
    }
}
