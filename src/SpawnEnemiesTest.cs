/*
 * Spawns a stage's enemies wave by wave and decides when a wave or the stage is cleared. Start
 * parses the stage's spawn data into a roster of enemy ids with remaining counts and per-turn
 * counts for each wave, loads and pools the needed prefabs, and picks monster levels by
 * difficulty. Spawning starts from RunReadyGo or InstanceEnemy, and every stat-bearing spawn goes
 * through InstanceChild, which places the enemy in the current wave's arena, sets its stats and
 * records it in GameManager.AllEnemies. The "EnemyKiller" event drives EnemyDeath, which checks
 * that list and the spawned count to advance the wave or win. A negative stage runs the tutorial
 * flow instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraNor.EventSystem;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Framework.Attributes;
using Framework.Character;
using Framework.Status;
using Facebook.Unity;
using Random = UnityEngine.Random;

public class SpawnEnemiesTest : MonoBehaviour
{
    #region Variable

    public Image startPanel;
    public int countWave;
    /// <summary>
    /// Enemies with id below 100 spawned since the wave or round began; compared with numberInWave
    /// to tell whether the whole wave has appeared.
    /// </summary>
    int countEnemyofTurn;
    int numberWave;

    int crrStage;
    /// <summary>
    /// Total enemy count per wave, the sum of that wave's per-turn counts; e.g. "4_3_5" gives 12.
    /// </summary>
    List<int> numberInWave = new List<int>();

    public int Monsterlevel;
    protected int MonsterlevelAP;
    protected int MonsterlevelHP;
    protected int MonsterlevelArmor;

    /// <summary>
    /// Spawn works in batches of three turns and runs turns only while currentTurn is below hsTurn
    /// * 3.
    /// </summary>
    int hsTurn = 1;
    int turnElite;

    int currentTurn;

    public UIGamePlayTest _UIGamePlay;
    public ShowUI _showUI;
    SpawnEnemiesStg _SpawnData;
    public SetDataEnemiesGamePlay _setDataEnemies;

    string[] MonsterSpawn3;

    /// <summary>
    /// Parallel lists: ListIDMonster[i] is an enemy id still to spawn and ListNumberMonster[i] how
    /// many of it remain; both entries are removed together when the count reaches zero.
    /// </summary>
    List<int> ListIDMonster = new List<int>();
    List<int> ListNumberMonster = new List<int>();

    List<string> ListStringTam = new List<string>();
    /// <summary>
    /// Holds the flattened id and count tokens and is never consumed by spawning, so ReadRoster can
    /// rebuild the roster from it for a new round.
    /// </summary>
    List<string> ListStringTam2 = new List<string>();

    string[] IDAndQltEnemyAll;
    string[] IDAndQltEnemy;

    /// <summary>
    /// Per-turn enemy counts for up to three waves, indexed by countWave.
    /// </summary>
    string[][] MonsterSpawn = new string[3][];

    public Text TextWave;

    /// <summary>
    /// Indexed by enemy id, so it must be longer than the largest roster id; _LoadingResource fills
    /// the roster's slots.
    /// </summary>
    public GameObject[] AllPrefab;
    public GameObject[] AllGhost;
    public GameObject[] AllGhostWhite;
    public GameObject[] AllHeroEnemies;
    public GameObject[] AllElite;

    public GameObject BossTut, bean;

    /// <summary>
    /// Resource names indexed by enemy id; ids 80 to 84 are the last five entries.
    /// </summary>
    string[] _nameResourcePrefabs = new string[] { "monster_00_ChoGiap", "monster_01_CanVeHauAn", "monster_02_RiuChienPhiNhieu", "monster_03_CungBungBu", "monster_04_PhapSuMepMap", 
        "monster_05_ChuotKhoeo", "monster_06_XuongRongAmUot", "monster_07_ThanLanCucSuc", "monster_08_HoaBaDau", "monster_09_CuPhuThuy"
        , "monster_10_ChuotBun", "monster_11_RuaSatThu", "monster_12_BoMongDocDuoc" ,"monster_13_NamMatSo" ,"monster_14_PhuThuyMunCoc",
        "monster_15_HaiCauMomBua","monster_16_MrRoiRac" ,"monster_17_BoXuLong","monster_18_ThoSanXuongCa","monster_19_MrXuongTo",
        "monster_20_PhuThuyXuongCa","monster_21_TacKeSacSo","monster_22_CaoTauTau","monster_23_ChanChuongKhongLo","monster_24_ChonDien",
        "monster_25_RongDaDo","monster_26","monster_27","monster_28","monster_29",
        "monster_30","monster_31","32","33","34",
        "35","36","37","38","39",
        "40","41","42","43","44",
        "45","46","47","48","49",
        "50","51","52","53","54",
        "55","56","57","58","59",
        "60","61","62","63","64",
        "65","66","67","68","69",
        "70","71","72","73","74","75","76","77","78","79",
        "Boss_AnhSang", "Boss_RungRam", "Boss_DamLay","Boss_Bang", "Boss_SaMac"};
    /// <summary>
    /// One elite per chapter of twelve stages, indexed by stage / 12.
    /// </summary>
    string[] _nameResourceElte = new string[] { "monster_50_Elite@RiuChienPhiNhieu", "monster_51_Elite@ThanLanCucSuc", "monster_52_Elite@BoMongDocDuoc"
        , "monster_53_Elite@MrXuongTo","monster_54_Elite@ChanChuongKhongLo" };

    bool isHaveElite;

    int idElite;
    int idPosEnemy;
    int countMonsterSpawn;
    int countMonsterSpawn2;

    IEnumerator coroutine;

    int countTut;

    #endregion

    #region EventListner
    private void OnEnable()
    {
        // Every enemy death reported under this event name reaches EnemyDeath while this component
        // is enabled.
        EventManager.RegisterListener("EnemyKiller", EnemyDeath);
    }

    void OnDisable()
    {
        EventManager.RemoveListener("EnemyKiller", EnemyDeath);
    }
    #endregion

    private void Start()
    {
        // A negative stage means the tutorial, which has no spawn data.
        crrStage = (int)GameManager.stage;
        coroutine = SpawnWave();
        numberInWave.Clear();
        ListIDMonster.Clear();
        ListNumberMonster.Clear();
        ListStringTam.Clear();
        ListStringTam2.Clear();

        if (crrStage >= 0)
        {
            _SpawnData = DataController.GetStageInfoSpawnByIDStage(crrStage);

            // E.g. "3_10,7_5" splits into "3_10" and "7_5", then into tokens 3, 10, 7, 5, which
            // ReadRoster turns into ids [3, 7] with counts [10, 5].
            IDAndQltEnemyAll = _SpawnData.MonsterSpawn.Split(',');

            for (int j = 0; j < IDAndQltEnemyAll.Length; j++)
            {
                ListStringTam.Add(IDAndQltEnemyAll[j]);
            }
            for (int j = 0; j < ListStringTam.Count; j++)
            {
                IDAndQltEnemy = ListStringTam[j].Split('_');

                for (int k = 0; k < IDAndQltEnemy.Length; k++)
                {
                    ListStringTam2.Add(IDAndQltEnemy[k]);
                }
            }
            // Must run before _LoadingResource, which loads only the prefabs for ids on the
            // roster.
            ReadRoster();
            
            StartCoroutine(_LoadingResource());
            
            // Each wave string is '_'-separated counts per turn; MonsterSpawn has room for three
            // waves.
            for (int i = 0; i < _SpawnData.NumberWave; i++)
            {
                // Reset each pass so numberWave sums only the current wave.
                numberWave = 0;

                switch (i)
                {
                    case 0:
                        MonsterSpawn[i] = _SpawnData.NumberSpawnWave1.Split('_');
                        break;
                    case 1:
                        MonsterSpawn[i] = _SpawnData.NumberSpawnWave2.Split('_');
                        break;
                    case 2:
                        MonsterSpawn[i] = _SpawnData.NumberSpawnWave3.Split('_');
                        break;
                    default:
                        break;
                }

                for (int j = 0; j < MonsterSpawn[i].Length; j++)
                {
                    // int.Parse throws on any token that isn't a whole number.
                    numberWave += int.Parse(MonsterSpawn[i][j]);
                }
                numberInWave.Add(numberWave);
            }

            // Difficulty 0 uses the base levels; 1 and 2 use the Hard and Hell sets and may add an
            // elite; any other value leaves the levels as they were.
            switch (Difficulty)
            {
                case 0:
                    Monsterlevel = _SpawnData.Monsterlevel;
                    MonsterlevelAP = _SpawnData.MonsterlevelAP;
                    MonsterlevelHP = _SpawnData.MonsterlevelHP;
                    MonsterlevelArmor = _SpawnData.MonsterlevelArmor;

                    break;
                case 1:
                    Monsterlevel = _SpawnData.MonsterlevelHard;
                    MonsterlevelAP = _SpawnData.MonsterlevelAPHard;
                    MonsterlevelHP = _SpawnData.MonsterlevelHPHard;
                    MonsterlevelArmor = _SpawnData.MonsterlevelArmorHard;
                    RandomElite();
                    break;
                case 2:
                    Monsterlevel = _SpawnData.MonsterlevelHell;
                    MonsterlevelAP = _SpawnData.MonsterlevelAPHell;
                    MonsterlevelHP = _SpawnData.MonsterlevelHPHell;
                    MonsterlevelArmor = _SpawnData.MonsterlevelArmorHell;
                    RandomElite();
                    break;
                default:
                    break;
            }
        }
        else
        {
            // With no spawn data the start panel is hidden at once, and SetTextWave's own stage
            // check leaves the wave text alone.
            startPanel.gameObject.SetActive(false);
        }

        SetTextWave();
    }

    /// <summary>
    /// The difficulty (0 to 2) whose monster levels this mode spawns: the story's pick.
    /// </summary>
    protected virtual int Difficulty
    {
        get { return GameManager.key_EasyHardHelll; }
    }

    /// <summary>
    /// Even positions in the token list are ids and odd positions counts; an odd token total leaves
    /// the last id without a count, so the two lists differ in length.
    /// </summary>
    void ReadRoster()
    {
        for (int j = 0; j < ListStringTam2.Count; j++)
        {
            if (j % 2 == 0)
            {
                ListIDMonster.Add(int.Parse(ListStringTam2[j]));
            }
            else
            {
                ListNumberMonster.Add(int.Parse(ListStringTam2[j]));
            }
        }
    }

    /// <summary>
    /// Dead City and Chaos Gate hold one arena with no end: once everyone is dead and the wave has
    /// fully spawned, the roster is filled again and the first wave comes back in place. True when
    /// a new round began.
    /// </summary>
    protected bool NextRound(EventParam param)
    {
        // All three must hold: the reported death is nonzero, no enemy is left alive or active,
        // and at least the first wave's total has spawned.
        if (int.Parse(param.data.ToString()) == 0 || !checkListEnemyDie() || countEnemyofTurn < numberInWave[0])
        {
            return false;
        }
        // The roster is rebuilt from the untouched token list and countWave is left as it is, so
        // the round spawns again in the same arena.
        countEnemyofTurn = 0;
        ListIDMonster.Clear();
        ListNumberMonster.Clear();
        ReadRoster();
        InstanceEnemy();
        return true;
    }

    IEnumerator _LoadingResource()
    {
        for (int i = 0; i < ListIDMonster.Count; i++)
        {
            // Prefabs load one at a time, and each lands at the AllPrefab index equal to its id.
            ResourceRequest resourceRequest = Resources.LoadAsync<GameObject>("BaseFramework/Prefabs/Monsters_Story/" + _nameResourcePrefabs[ListIDMonster[i]]);
            yield return resourceRequest;
            AllPrefab[ListIDMonster[i]] = resourceRequest.asset as GameObject;
        }

        for (int i = 0; i < AllPrefab.Length; i++)
        {
            GameObject tempObj = AllPrefab[i];
            if (tempObj == null)
            {
                continue;
            }
            var actor = tempObj.GetComponent<Actor>();
            // Pools only prefabs whose Actor id is on the roster; with duplicate ids, IndexOf
            // takes the first entry's count.
            if (ListIDMonster.Contains(actor.Id))
            {
                var skeletonData = actor.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset;

                // Builds the Spine skeleton data now rather than at first spawn.
                skeletonData.GetSkeletonData(false);

                int index = ListIDMonster.IndexOf(actor.Id);

                // Warms a third of the count by integer division: 10 gives 3, 2 gives 0.
                PoolFactory.WarmPool(tempObj, ListNumberMonster[index] / 3);
            }
        }
        
        // Fades the start panel's alpha from 1 to 0 over one second, once all loading is done.
        LeanTween.value(1, 0, 1)
            .setOnUpdate((float value) =>
            {
                Color color = startPanel.color;
                color.a = value;
                startPanel.color = color;
            });
    }

    void SetTextWave()
    {
        if (crrStage >= 0)
        {
            // E.g. countWave 1 with three waves shows "Wave 2/3".
            TextWave.text = "Wave " + (countWave + 1) + "/" + _SpawnData.NumberWave;
        }
    }

    public void RunReadyGo()
    {
        if (GameManager.Tutorial != 0)
        {
            // Invoke goes by method name, so renaming SpawnEnemyStage breaks this and the
            // CancelInvoke in StopSpawn; a Tutorial value of 0 spawns nothing here.
            Invoke("SpawnEnemyStage", 2.5f);
        }
    }

    void RandomElite()
    {
        // The chapter is stage / 12; e.g. stage 14 loads the second elite name and stores it at
        // AllElite[1].
        var elite = Resources.Load("BaseFramework/Prefabs/Monsters_Story/" + _nameResourceElte[(int)crrStage / 12]) as GameObject;
        AllElite[(int)crrStage / 12] = elite;

        // Elites can appear only before stage 60 and never on the twelfth stage of a chapter
        // (stages 11, 23, ...); there a 30% roll sets idElite to 50 plus the chapter, e.g. 51 for
        // stage 14.
        if (crrStage < 60 && (crrStage + 1) % 12 != 0)
        {
            float r = Random.Range(0f, 100f);
            if (r < 30)
            {
                isHaveElite = true;
                idElite = 50 + ((int)crrStage / 12);
                turnElite = 0;
            }
        }
    }

    void SpawnEnemyStage()
    {
        // A fresh SpawnWave iterator each time, kept so StopSpawn can stop it.
        coroutine = SpawnWave();
        StartCoroutine(coroutine);
        SpawnElite();
    }

    public void StopSpawn()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        CancelInvoke("SpawnEnemyStage");
    }

    void SpawnElite()
    {
        if (isHaveElite)
        {
            // turnElite is set to 0, so the elite comes only with the first wave's spawn.
            if (turnElite == countWave)
            {
                if ((int)GameManager.key_EasyHardHelll == 1)
                {
                    InstanceChild(idElite, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
                }
                else
                {
                    InstanceChild(idElite, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
                }
            }
        }
    }

    /// <summary>
    /// Spawns the current wave's turns in batches of three, starting at currentTurn and stopping
    /// once currentTurn reaches hsTurn * 3; SetTurnContinue starts the next batch. Picks and roster
    /// bookkeeping match SpawnWave.
    /// </summary>
    IEnumerator Spawn()
    {
        countMonsterSpawn2 = MonsterSpawn[countWave].Length;

        for (int i = currentTurn; i < MonsterSpawn[countWave].Length; i++)
        {
            if (currentTurn < hsTurn * 3)
            {
                currentTurn++;
                countMonsterSpawn = int.Parse(MonsterSpawn[countWave][i]);

                for (int j = 0; j < int.Parse(MonsterSpawn[countWave][i]); j++)
                {
                    idPosEnemy = Random.Range(0, ListIDMonster.Count);

                    if (ListNumberMonster.Count > 0)
                    {
                        InstanceChild(ListIDMonster[idPosEnemy], MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
                        ListNumberMonster[idPosEnemy]--;
                    }

                    // Checked after the decrement so an exhausted entry is dropped and can't be
                    // drawn again.
                    if (ListNumberMonster.Count > 0 && ListNumberMonster[idPosEnemy] <= 0)
                    {
                        ListIDMonster.RemoveAt(idPosEnemy);
                        ListNumberMonster.RemoveAt(idPosEnemy);
                    }
                }
                // On stage 5, after the last turn of the last wave, and only while key_stageEasy
                // is at most 5, one extra enemy with id 180 is added at level 3.
                if (i == MonsterSpawn[countWave].Length - 1 && countWave == _SpawnData.NumberWave - 1 && crrStage == 5 && (int)GameManager.key_stageEasy <= 5)
                {
                    InstanceChild(180, 3, 3, 3);
                }

                // No wait follows the final turn.
                if (i < MonsterSpawn[countWave].Length - 1)
                {
                    yield return new WaitForSeconds(Random.Range(2.5f, 4.0f));
                }
            }
        }
    }
    
    /// <summary>
    /// Spawns every turn of the current wave: each turn draws its count of random roster entries,
    /// spawns them at the chosen levels, then waits 2.5 to 4 seconds, the last turn included.
    /// </summary>
    IEnumerator SpawnWave()
    {
        int numberOfTurn = MonsterSpawn[countWave].Length;
        int turnPeriod = 3;
        int turnCount =0;
        
        for (int i = 0; i < numberOfTurn; i++)
        {
            turnCount++;

            int numberOfEnemy = int.Parse(MonsterSpawn[countWave][i]);
            for (int j = 0; j < numberOfEnemy; j++)
            {
                // Integer Random.Range excludes the maximum, so the index is below Count; with an
                // empty roster it is 0 and the Count check below skips spawning.
                int randomEnemyIndex = Random.Range(0, ListIDMonster.Count);
                randomEnemyIndex = Mathf.Clamp(randomEnemyIndex, 0, ListIDMonster.Count);

                if (ListNumberMonster.Count > 0)
                {
                    int enemyId = ListIDMonster[randomEnemyIndex];
                    InstanceChild(enemyId, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
                    ListNumberMonster[randomEnemyIndex]--;

                    if (ListNumberMonster[randomEnemyIndex] <= 0)
                    {
                        // remove when spawn enough
                        ListIDMonster.RemoveAt(randomEnemyIndex);
                        ListNumberMonster.RemoveAt(randomEnemyIndex);
                    }
                }
            }

            if (turnCount == turnPeriod || turnCount == (numberOfTurn - 1) )
            {
                turnCount = 0;
            }
            
            yield return new WaitForSeconds(Random.Range(2.5f, 4.0f));
        }
    }
    
    protected void InstanceChild(int id, int levelAP, int levelHP, int levelArmor)
    {
        GameObject child = null;
        int randomPos = Random.Range(0, 2); // Left or Right
        
        // Ids pick the prefab set: below 80 regular enemies, 200 a black ghost, 300 and 302
        // tutorial ghosts, 301 the tutorial boss, 180 to 199 hero enemies, 100 to 179 elites, and
        // anything else AllPrefab at a fixed point.
        if (id < 80)
        {
            if (randomPos == 0) {
                // Each wave's arena lies 9.2 units right of the one before; e.g. countWave 1
                // spawns at x 15.7 on the right or 2.7 on the left, one unit outside the movement
                // bound.
                Vector3 posRightEnemy = new Vector3((6.5f + (9.2f * countWave)), Random.Range(-4f, 1.5f), 0);
                child = PoolFactory.Spawn(AllPrefab[id], posRightEnemy, Quaternion.identity);
                child.transform.position = posRightEnemy;
            }
            else {
                Vector3 posLeftEnemy = new Vector3((-6.5f + (9.2f * countWave)), Random.Range(-4f, 1.5f), 0);
                child = PoolFactory.Spawn(AllPrefab[id], posLeftEnemy, Quaternion.identity);
                child.transform.position = posLeftEnemy;
            }
        }
        else if (id == 200)
        {
            int rand = Random.Range(0, 4);
            child = PoolFactory.Spawn(AllGhost[rand], new Vector3(Random.Range((-5.5f + (9.2f * countWave)), (5.5f + (9.2f * countWave))), Random.Range(-4f, 1.5f), 0), Quaternion.identity);
        }
        else if (id == 300)
        {
            float randomPosX;
            int randPos = Random.Range(0, 2);
            if (randPos == 0)
            {
                randomPosX = -5.5f;
            }
            else
            {
                randomPosX = 5.5f;
            }
            // Instantiated rather than pooled, at x ±5.5 with no wave offset; id becomes 200 so
            // the ghost gets the black ghost's stats.
            child = Instantiate(AllGhost[4], new Vector3(randomPosX, Random.Range(-4f, 1.5f), 0), Quaternion.identity);

            id = 200;
        }
        else if (id == 301)//ID Boss Huong dan
        {
            child = PoolFactory.Spawn(BossTut, new Vector3(5.5f, -1f, 0), Quaternion.identity);
            // Stats are then read for id 84, and this id counts toward countEnemyofTurn.
            id = 84;

            // Logs an app event through the Facebook SDK.
            FB.LogAppEvent("StartTutBoss");
        }
        else if (id == 302)
        {
            float randomPosX;
            int randPos = Random.Range(0, 2);
            if (randPos == 0)
            {
                randomPosX = -5.5f;
            }
            else
            {
                randomPosX = 5.5f;
            }
            child = Instantiate(AllGhost[5], new Vector3(randomPosX, Random.Range(-4f, 1.5f), 0), Quaternion.identity);

            id = 200;
        }
        else if (id >= 180 && id < 200)
        {
            child = PoolFactory.Spawn(AllHeroEnemies[id - 180], new Vector3((5.5f + (9.2f * countWave)), -1f, 0), Quaternion.identity);
        }
        else if (id >= 100 && id < 180)
        {
            child = PoolFactory.Spawn(AllElite[id - 100], new Vector3(5.5f, -1f, 0), Quaternion.identity);
        }
        else
        {
            child = PoolFactory.Spawn(AllPrefab[id], new Vector3(6f, -1f, 0f), Quaternion.identity);
        }

        // Id 82 reaches here only through the fallback branch, and it spawns a bean object with
        // it.
        if (id == 82)
        {
            Instantiate(bean, new Vector3(5.5f, -2, 0), Quaternion.identity);
        }

        Actor actor = child.GetComponent<Actor>();
        
        SetMoveBound(actor);

        AttributeGroup group = child.GetComponent<AttributeGroup>();

        // SetDataInfo fills _setDataEnemies for this id and these levels, and the lines below read
        // it straight away; percentage fields are divided by 100, e.g. crit 25 becomes 0.25.
        _setDataEnemies.SetDataInfo(id, levelAP, levelHP, levelArmor);
        group.SetBaseValue("hp", _setDataEnemies.hp, true);
        group.SetBaseValue("attack", _setDataEnemies.atk, true);
        group.SetBaseValue("crit", _setDataEnemies.crit / 100f, true);
        group.SetBaseValue("speed", _setDataEnemies.speedTrust, true);
        group.SetBaseValue("armor", _setDataEnemies.armor, true);
        group.SetBaseValue("evasion", _setDataEnemies.dodge / 100f, true);
        group.SetBaseValue("antimagic", _setDataEnemies.antiMagic / 100f, true);
        group.SetBaseValue("moving_chance", _setDataEnemies.percentMove / 100f, true);
        group.SetBaseValue("dmg receive mul", 1.0f, true);
        group.SetBaseValue("time cd", _setDataEnemies.timeAtk, true);
        group.SetBaseValue("hurt chance", 0.4f, true);

        // Hero enemies have six upgrade levels reset to 0.
        if (id >= 180 && id < 200)
        {
            for (int i = 0; i < 6; ++i)
            {
                child.GetComponent<BaseLevelUpgrader>().SetLevel(i, 0);
            }
        }

        // Ids 0 to 25 can show the new-enemy panel, but not once the game is lost.
        if (id < 26 && !GameManager.isLose)
        {
            StartCoroutine(checkNewMonster(id));
        }

        // checkListEnemyDie prunes this shared list to decide that a wave is clear.
        GameManager.AllEnemies.Add(child);

        // Elites, hero enemies and ghosts (remapped to 200) don't count toward the wave total.
        if (id < 100)
        {
            countEnemyofTurn++;
        }
    }

    void SetMoveBound(Actor _ac)
    {
        // The bound is an 11-unit-wide arena centred at 9.2 × countWave, with y from -4.4 to 1.4.
        _ac.MovementEngine.MovementBound.XHigh = (5.5f + (9.2f * countWave));
        _ac.MovementEngine.MovementBound.XLow = (-5.5f + (9.2f * countWave));
        _ac.MovementEngine.MovementBound.YHigh = 1.4f;
        _ac.MovementEngine.MovementBound.YLow = -4.4f;
    }

    IEnumerator checkNewMonster(int idMonster)
    {
        // The id is recorded before the wait, so a second spawn of the same enemy within those 2
        // seconds doesn't queue another panel.
        if (!DataController.ListNewMonster.Contains(idMonster))
        {
            DataController.ListNewMonster.Add(idMonster);

            yield return new WaitForSeconds(2f);

            if (_UIGamePlay != null)
            {
                _UIGamePlay.ShowNewMonster(idMonster);
            }
            else
            {
                // Dead City and Chaos Gate have no story UI: their scene's ShowUI shows the panel,
                // paused as the story pauses it.
                Time.timeScale = 0f;
                _showUI.ShowNewMonster(idMonster);
            }

        }
    }

    protected virtual void EnemyDeath(EventParam param)
    {
        if (crrStage >= 0)
        {
            // Only nonzero event data is handled.
            if (int.Parse(param.data.ToString()) != 0)
            {
                // A wave ends only when no enemy is left and its full total has spawned, so deaths
                // between turns don't end it early.
                if (checkListEnemyDie())
                {
                    if (countWave < _SpawnData.NumberWave - 1)
                    {
                        if (countEnemyofTurn >= numberInWave[countWave])
                        {
                            hsTurn = 1;
                            currentTurn = 0;
                            // Resets Spawn's batch state before moving on; the next wave's
                            // spawning isn't started here.
                            MoveNextWave();
                        }
                    }
                    else
                    {
                        // isWinLose makes the win sequence start only once, even if more death
                        // events arrive.
                        if (countEnemyofTurn >= numberInWave[countWave] && !_UIGamePlay.isWinLose)
                        {
                            _UIGamePlay.isWinLose = true;
                            _UIGamePlay.HideBtnSettingAndMission();
                            StartCoroutine(WinStage());
                        }
                    }
                }
            }
        }
        else
        {
            // In the tutorial the first death spawns four skill-tutorial ghosts; the next time all
            // enemies are gone it moves on to the big boss step, and later deaths do nothing here.
            if (countTut == 0)
            {
                countTut++;
                for (int m = 0; m < 4; m++)
                {
                    InstanceEnemyTutorialSkill();
                }
                _UIGamePlay.TutorialSkillReady();
            }
            else if (countTut == 1)
            {
                if (checkListEnemyDie())
                {
                    countTut++;
                    _UIGamePlay.TutorialKillBigBoss();
                }
            }
        }
    }

    void SetTurnContinue()
    {
        // Advances only after a full batch: e.g. currentTurn 3 with hsTurn 1 gives currentTurn 3
        // and hsTurn 2, and Spawn then runs turns 3 to 5.
        if (currentTurn % 3 == 0)
        {
            currentTurn = (hsTurn * 3);
            hsTurn++;
            coroutine = Spawn();
            StartCoroutine(coroutine);
        }
    }

    void LoadSceneMain()
    {
        SceneManager.LoadScene("Main");
    }

    IEnumerator WinStage()
    {
        // Heroes get "endwave" at once; the winning heroes follow after 4 seconds and the win UI 2
        // seconds later.
        Messenger.Broadcast<List<GameObject>>("endwave", GameManager.AllHeroes);
        yield return new WaitForSeconds(4);
        _UIGamePlay.MakeWinHeroes();

        yield return new WaitForSeconds(2);
        _UIGamePlay.ShowUIWin();
    }

    void MoveNextWave()
    {
        _UIGamePlay.StopPlayerCom();
        // Raising countWave moves later spawns and movement bounds 9.2 units right.
        countWave++;
        countEnemyofTurn = 0;
        Messenger.Broadcast<List<GameObject>>("endwave", GameManager.AllHeroes);
    }

    public void InstanceEnemy()
    {
        // The text is set first so it shows the wave about to spawn.
        SetTextWave();
        SpawnEnemyStage();
    }

    public void InstanceEnemyTutorial()
    {
        InstanceChild (300, 3, 10, 3);
    }

    public void InstanceEnemyTutorialSkill()
    {
        InstanceChild(302, 0, 0, 0);
    }

    bool checkListEnemyDie()
    {
        bool tempCheck = false;

        // Walks backward so RemoveAt doesn't skip entries, pruning destroyed or inactive enemies
        // from the shared list as a side effect.
        for (int i = GameManager.AllEnemies.Count - 1; i >= 0; i--)
        {
            if (GameManager.AllEnemies[i] == null || GameManager.AllEnemies[i].activeInHierarchy == false)
            {
                GameManager.AllEnemies.RemoveAt(i);
            }
        }
        if (GameManager.AllEnemies.Count == 0)
        {
            tempCheck = true;
        }

        return tempCheck;
    }

    public void InstanceGhostBlack()
    {
        InstanceChild(200, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
    }

    public void InstanceGhostWhite()
    {
        int rand = Random.Range(0, 4);
        // White ghosts get only a movement bound: no stats, no entry in AllEnemies and no count
        // toward the wave.
        Actor actorGhostWhite = PoolFactory.Spawn<Actor>(AllGhostWhite[rand], new Vector3(Random.Range((-5.5f + (9.2f * countWave)), (5.5f + (9.2f * countWave))), Random.Range(-4f, 1.5f), 0), Quaternion.identity);
        SetMoveBound(actorGhostWhite);
    }

    public void InstanceBossTut()
    {
        // isStop 1 keeps the SpawnGhost loop from spawning until something lowers it.
        GameManager.isStop = 1;
        InstanceChild(301, 3, 3, 3);//ID boss Tut
        InstanceEnemyTutorial(); InstanceEnemyTutorial(); InstanceEnemyTutorial();
        InstanceEnemyTutorial(); InstanceEnemyTutorial();
        SpawnGhost();
        _UIGamePlay.SpawnTalkingTut();
    }
    void SpawnGhost()
    {
        if (GameManager.isStop < 1)
        {
            InstanceEnemyTutorial();
        }
        // Keeps rescheduling itself every 3 to 4 seconds, whether or not it spawned.
        Invoke("SpawnGhost", Random.Range(3f, 4f));
    }
}
