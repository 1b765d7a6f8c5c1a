/*
 * Fills a stage preview by reading the stage's spawn string, showing one enemy slot per listed
 * monster at the difficulty's level, listing material drops and setting the equipment-drop text.
 * SetDataStage drives the whole flow and first clears the lists and previous drops, so it can be
 * called again whenever another stage is chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class InfoStage : MonoBehaviour
{
    public int Monsterlevel;
    public GameObject[] Enemies;
    public GameObject MaterialDropStage;
    public Transform pointMaterial;
    public Text textDropItem;
    List<int> ListIDMonster = new List<int>();
    List<string> ListStringTam = new List<string>();
    List<string> ListStringTam2 = new List<string>();
    string[] _nameResourcePrefabs = new string[] { "monster_00_ChoGiap","monster_01_CanVeHauAn","monster_02_RiuChienPhiNhieu","monster_03_CungBungBu","monster_04_PhapSuMepMap","monster_05_ChuotKhoeo","monster_06_XuongRongAmUot","monster_07_ThanLanCucSuc","monster_08_HoaBaDau","monster_09_CuPhuThuy","monster_10_ChuotBun","monster_11_RuaSatThu","monster_12_BoMongDocDuoc","monster_13_NamMatSo","monster_14_PhuThuyMunCoc","monster_15_HaiCauMomBua","monster_16_MrRoiRac","monster_17_BoXuLong","monster_18_ThoSanXuongCa","monster_19_MrXuongTo","monster_20_PhuThuyXuongCa","monster_21_TacKeSacSo","monster_22_CaoTauTau","monster_23_ChanChuongKhongLo","monster_24_ChonDien","monster_25_RongDaDo" , "monster_26" , "monster_27" , "monster_28" , "monster_29" , "monster_30" , "monster_31" , "32" , "33" , "34" , "35", "36" , "37" , "38" , "39" , "40", "41" , "42" , "43" , "44" , "45", "46" , "47" , "48","49", "50","51","52","53","54","55","56","57","58","59","60","61","62","63","64","65","66","67","68","69","70","71","72","73","74","75","76","77","78","79", "Boss_AnhSang" , "Boss_RungRam" , "Boss_DamLay" , "Boss_Bang" , "Boss_SaMac"};
    string[] IDAndQltEnemyAll, IDAndQltEnemy;
    SpawnEnemiesStg _SpawnData;
    public void SetDataStage(int crrStage)
    {
        ListIDMonster.Clear();
        ListStringTam.Clear();
        ListStringTam2.Clear();
        DeleteChild();
        _SpawnData = DataController.GetStageInfoSpawnByIDStage(crrStage);
        // MonsterSpawn is a comma list of underscore pairs; every part lands in ListStringTam2 and
        // only even positions, the first part of each pair, become ids. For "3_5,7_2" the tokens
        // are 3, 5, 7, 2 and the ids are 3 and 7.
        IDAndQltEnemyAll = _SpawnData.MonsterSpawn.Split(',');
        for (int i = 0; i < IDAndQltEnemyAll.Length; i++)
        {
            ListStringTam.Add(IDAndQltEnemyAll[i]);
        }
        for (int i = 0; i < ListStringTam.Count; i++)
        {
            IDAndQltEnemy = ListStringTam[i].Split('_');
            for (int j = 0; j < IDAndQltEnemy.Length; j++)
            {
                ListStringTam2.Add(IDAndQltEnemy[j]);
            }
        }
        for (int i = 0; i < ListStringTam2.Count; i++)
        {
            if (i % 2 == 0)
            {
                ListIDMonster.Add(int.Parse(ListStringTam2[i]));
            }
        }
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                Monsterlevel = _SpawnData.MonsterlevelAP;
                break;
            case 1:
                Monsterlevel = _SpawnData.MonsterlevelAPHard;
                break;
            case 2:
                Monsterlevel = _SpawnData.MonsterlevelAPHell;
                break;
        }
        // Slots are filled in order; slots past the id count are hidden, and ids past the slot
        // count are not shown.
        for (int i = 0; i < Enemies.Length; i++)
        {
            if (i < ListIDMonster.Count)
            {
                Enemies[i].SetActive(true);
                Enemies[i].GetComponent<InfoEnemiesStage>().SetInfoEnemies(ListIDMonster[i], Monsterlevel);
            }
            else
            {
                Enemies[i].SetActive(false);
            }

        }
        SetMaterial();
        // Integer division groups stages in blocks of twelve: stage 25 gives map 2, which selects
        // the text key ending in _2.
        SetTextEquipment(crrStage / 12);
    }
    /// <summary>
    /// Removes the drop entries created by a previous call.
    /// </summary>
    void DeleteChild()
    {
        foreach (Transform child in pointMaterial)
        {

            GameObject.Destroy(child.gameObject);
        }
    }
    void SetMaterial()
    {
        // Adds one drop per listed id, duplicates included; ids of 80 and above are shown only on
        // difficulty 2.
        for (int i = 0; i < ListIDMonster.Count; i++)
        {
            if (ListIDMonster[i] < 80)
            {
                InstanceMaterialDrop(ListIDMonster[i]);
            }
            else
            {
                if ((int)GameManager.key_EasyHardHelll == 2)
                {
                    InstanceMaterialDrop(ListIDMonster[i]);
                }
            }
        }
        // Hard adds fixed drops 2000, 100–102 and 1000; hell adds 2000, 100–105, 1000 and 1001;
        // easy adds none.
        if ((int)GameManager.key_EasyHardHelll == 1)
        {

            InstanceMaterialDrop(2000);
            for (int i = 0; i < 3; i++)
            {
                InstanceMaterialDrop(100 + i);
            }
            InstanceMaterialDrop(1000);
        }
        else if ((int)GameManager.key_EasyHardHelll == 2)
        {
            InstanceMaterialDrop(2000);
            for (int i = 0; i < 6; i++)
            {
                InstanceMaterialDrop(100 + i);
            }
            for (int i = 0; i < 2; i++)
            {
                InstanceMaterialDrop(1000 + i);
            }
        }
    }

    /// <summary>
    /// Each drop is a fresh MaterialDropStage instance configured by its type and parented under
    /// pointMaterial at unit scale.
    /// </summary>
    void InstanceMaterialDrop(int type)
    {
        GameObject mater = Instantiate(MaterialDropStage);
        mater.GetComponent<MaterialDropShowWin>().SetDataMaterialDropStage(type);
        mater.transform.SetParent(pointMaterial);
        mater.transform.localScale = Vector3.one;
    }

    void SetTextEquipment(int idMap)
    {
        // The localized label is followed by the localized map name inside a blue rich-text colour
        // tag.
        textDropItem.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_ItemDrop") + " : <color=blue>" + I2.Loc.ScriptLocalization.Get("UIText/txt_InfoStage_ItemDrop_" + idMap) + "</color>";
    }
}
