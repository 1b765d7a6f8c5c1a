/*
 * Turns enemy deaths and ghost deaths into mission events, experience and pickups on the ground.
 * It subscribes to two messenger events while enabled. OnDeathBy filters for team-2 deaths and
 * sends each enemy down a path chosen by its Id range. Bosses, golden enemies, the black ghost
 * (200) and the totem (201) each take their own branch. The drop checks roll Random.Range against
 * percentages that grow with GameManager.key_EasyHardHelll, then spawn pooled prefabs that were
 * loaded once in Awake. Every spawned pickup except runes goes through SetPos, which places it and
 * starts its jump.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Character;
using TelraNor.EventSystem;
/// <summary>
/// Drop _ancientToken
/// Drop room reward
/// </summary>
public class DropAllGamePlay : MonoBehaviour
{
    /// <summary>
    /// Scene reference that supplies DeathEatExp, the isNotGhost flag, and, through _SpawnEnemy,
    /// the monster level used for gold amounts and the wave count passed to each drop's jump.
    /// </summary>
    public UIGamePlayTest _UIGamePlay;
    /// <summary>
    /// Rune prefabs keyed 0 to 5, filled in Awake; DropRune draws its key from the same range.
    /// </summary>
    private Dictionary<int, GameObject> _runePrefabDict;
    private GameObject _materialSpecial;
    private GameObject _material, _ancientToken,_materialUp,_item;
    private GameObject _gold,_goldSmall, _gemDrop, _soulDrop;
    /// <summary>
    /// Each listener added here is removed in OnDisable with the same signature, so a disabled or
    /// destroyed component stops receiving kill messages.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener<Actor, Actor, int>("killby", OnDeathBy);
        Messenger.AddListener<int, Transform>("wghd", OnGhostDeathHappy);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<Actor, Actor, int>("killby", OnDeathBy);
        Messenger.RemoveListener<int, Transform>("wghd", OnGhostDeathHappy);
    }

    void Awake()
    {
        _runePrefabDict = new Dictionary<int, GameObject>();
        // Loads Rune/Rune0 through Rune/Rune5; the bound of 6 must match the Random.Range(0, 6) in
        // DropRune, or a drawn key would be missing from the dictionary.
        for (int i = 0; i < 6; i++)
        {
            _runePrefabDict.Add(i, Resources.Load<GameObject>("Rune/Rune" + i));
        }
        // Prefabs are loaded once here and reused by every later spawn through PoolFactory.
        _materialSpecial = Resources.Load<GameObject>("UIGP/materialSpecialDrop");
        _material = Resources.Load<GameObject>("UIGP/materialDrop");
        _ancientToken = Resources.Load<GameObject>("UIGP/ancientTokenDrop");
        _materialUp = Resources.Load<GameObject>("UIGP/materialUpDrop");
        _item = Resources.Load<GameObject>("UIGP/ItemDrop");
        _gold = Resources.Load<GameObject>("UIGP/GoldDrop");
        _goldSmall = Resources.Load<GameObject>("UIGP/goldSmallDrop");
        _gemDrop = Resources.Load<GameObject>("UIGP/gemDrop");
        _soulDrop = Resources.Load<GameObject>("UIGP/soulDrop");
    }

    /// <summary>
    /// Có ng chết 
    /// </summary>
    /// <param name="_def">Thằng chết</param>
    /// <param name="_attacker">Thằng giết</param>
    void OnDeathBy(Actor _def, Actor _attacker, int idSkill)
    {
        //Chưa thấy có thằng _attacker = null
        if (_def == null || _attacker == null)
        {
            // Deaths that arrive without both actors produce no events and no drops.
            return;
        }
        //Nếu Team chết là Team Enemy
        if (_def.TeamId == (int)E_ControlTeam.team2)
        {
            //Check Hero/Leader kill quái - EventMission
            EventManager.TriggerEvent("TimeEnemyKiller", _attacker.Id, null);
            // These three killer events fire for every team-2 death, before any branching on skill
            // or enemy Id.
            EventManager.TriggerEvent("HeroEnemyKiller", _attacker.Id, null);
            EventManager.TriggerEvent("LeaderEnemyKiller", _attacker.Id, null);

            // RotateKillEnemy needs both skill 0 and attacker Id 0.
            if (idSkill == 0 && _attacker.Id == 0)
            {
                EventManager.TriggerEvent("RotateKillEnemy");
            }
            // A negative idSkill skips the skill event and the per-hero skill missions in
            // DeathByHero.
            if (idSkill > -1)
            {
                EventManager.TriggerEvent("SkillEnemyKiller", _attacker.Id, null);
                DeathByHero(_attacker.Id, idSkill);
            }
            // Runs for every team-2 death; BossDeath checks the 80 to 99 Id range itself.
            BossDeath(_def);
            // Id ranges decide the path. Ids below 100 may count a leader kill. Ids 100 to 104
            // also roll the special material. Every Id except 200 and 201 then grants experience
            // and rolls the normal drops. Id 200 rolls the black-ghost drop only, and Id 201 only
            // fires an event when it is tagged PeachTotem.
            if (_def.Id != 200 && _def.Id != 201)
            {
                if (_def.Id < 100)
                {
                    // A leader kill means the attacker's Id equals the first battle slot,
                    // GameManager.heroesBattle[0].
                    if (_attacker.Id == GameManager.heroesBattle[0])//Kill by leader
                    {
                        //Check Leader Kill
                        DeathByLeader(_def.Id);
                    }
                }
                else if (_def.Id < 105)// Quái vàng
                {
                    checkDropMaterialSpecial(_attacker);
                }
                _UIGamePlay.DeathEatExp(_attacker.Id);
                checkDropWhenDie(_def);
            }
            else if (_def.Id == 200)
            {
                checkDropBlackGhost(_def);
            }
            else if (_def.Id == 201)
            {
                if (_def.CompareTag("PeachTotem"))
                {
                    EventManager.TriggerEvent("KillColumnBoss");
                }
            }
        }
    }
    /// <summary>
    /// The id argument is not used; only the position decides where the gem or soul drop appears.
    /// </summary>
    void OnGhostDeathHappy(int _id, Transform pos)
    {
        checkDropWhiteGhost(pos);
    }
    /// <summary>
    /// Boss ids run from 80 to 99, and the mission progress values are compared with the boss index
    /// Id - 80. For example, boss 82 matches progress 2.
    /// </summary>
    void BossDeath(Actor _ac)
    {
        if (_ac.Id >= 80 && _ac.Id < 100)
        {
            // A mission is completed only when its progress points at this boss and its reward is
            // not yet received. Setting receive to Receive right after the event keeps it from
            // firing again.
            if ((DataController.ListMissionSystem[(int)EM_MissionSystem.SecondBossMission].progress == (_ac.Id - 80)) &&
                (DataController.ListMissionSystem[(int)EM_MissionSystem.SecondBossMission].receive == (int)EM_Mission.NotReceive))
            {//Nhiem vu giết Boss số 27
                EventManager.TriggerEvent("MissionSystem", (int)EM_MissionSystem.SecondBossMission, 1);
                DataController.ListMissionSystem[(int)EM_MissionSystem.SecondBossMission].receive = (int)EM_Mission.Receive;
            }

            // The single-boss mission also requires that exactly one of the three battle slots is
            // filled, as counted by checkHero.
            if ((checkHero()==1) && 
                (DataController.ListMissionSystem[(int)EM_MissionSystem.SingleBossMission].progress == (_ac.Id - 80)) && 
                (DataController.ListMissionSystem[(int)EM_MissionSystem.SingleBossMission].receive == (int)EM_Mission.NotReceive))
            {//Nhiem vu đội hình 1 hero giết Boss thứ 2
                EventManager.TriggerEvent("MissionSystem", (int)EM_MissionSystem.SingleBossMission, 1);
                DataController.ListMissionSystem[(int)EM_MissionSystem.SingleBossMission].receive = (int)EM_Mission.Receive;
            }
            // Counts toward KillBossMission for every boss death, regardless of the two checks
            // above.
            EventManager.TriggerEvent("MissionSystem", (int)EM_MissionSystem.KillBossMission, 1);
        }

    }
    /// <summary>
    /// Counts the filled slots among the first three of GameManager.heroesBattle, where -1 marks an
    /// empty slot. For example, {3, -1, -1} gives 1.
    /// </summary>
    int checkHero()
    {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Maps a pair of attacker Id and skill id to a fixed MissionSystem index. Pairs not listed,
    /// and attacker Ids above 4, trigger nothing.
    /// </summary>
    void DeathByHero(int idHr, int id)
    {
        switch (idHr)
        {
            case 0://Leader 0
                if (id == 0)
                {//Flame Dis giết quái - EventMission
                    EventManager.TriggerEvent("MissionSystem", 28, 1);
                }
                else if (id == 2)
                {//Flame Dis giết quái + BloodMon
                    EventManager.TriggerEvent("MissionSystem", 29, 1);
                }
                break;
            case 1://Leader 1
                if (id == 2)
                {//Spirit Bloodmom
                    EventManager.TriggerEvent("MissionSystem", 30, 1);
                }
                break;
            case 2:
                if (id == 0)
                {//BloodMon giết quái - EventMission
                    EventManager.TriggerEvent("MissionSystem", 32, 1);
                }
                else if (id == 5)
                {//Durand như BloodMon + mảnh lõi giết quái - EventMission
                    EventManager.TriggerEvent("MissionSystem", 31, 1);
                }
                break;
            case 3:
                if (id == 2)
                {//Durand như BloodMon + mảnh lõi giết quái - EventMission
                    EventManager.TriggerEvent("MissionSystem", 33, 1);
                }
                break;
            case 4:
                if (id == 0)
                {
                    EventManager.TriggerEvent("MissionSystem", 34, 1);
                }
                else if (id == 2)
                {
                    EventManager.TriggerEvent("MissionSystem", 35, 1);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Only called for enemy Ids below 100 that were killed by the leader. Ids below 26 pass the
    /// enemy Id itself as the mission index, and any Id below 80 also counts toward
    /// KillMonsterMission. Bosses (80 to 99) count toward neither.
    /// </summary>
    void DeathByLeader(int idTarget)
    {
        if (idTarget < 26)//Check quái thừg
        {
            EventManager.TriggerEvent("MissionSystem", idTarget, 1);
        }
        if (idTarget < 80)
        {//Kill Enemy
            EventManager.TriggerEvent("MissionSystem", (int)EM_MissionSystem.KillMonsterMission, 1);
        }
    }
    /// <summary>
    /// An integer roll from 0 to 99 gives a 20% gold drop (gold id 1). The other 80% gives a rune,
    /// unless _UIGamePlay.isNotGhost is set, in which case nothing drops.
    /// </summary>
    void checkDropBlackGhost(Actor _ac)
    {
        int a = Random.Range(0, 100);
        if (a < 20)
        {
            checkdropGold(_ac, 1);
        }
        else
        {
            if(!_UIGamePlay.isNotGhost)
            {
                DropRune(_ac.transform);
            }                
        }
    }
    /// <summary>
    /// The integer Random.Range excludes its upper bound, so the key is 0 to 5. Runes are spawned
    /// directly, without SetPos, so no jump is started.
    /// </summary>
    void DropRune(Transform pos)
    {
        int _typeRune =  Random.Range(0, 6);
        PoolFactory.Spawn(_runePrefabDict[_typeRune], pos.position, Quaternion.identity);
    }
    /// <summary>
    /// Minions and deaths at tutorial Step0_Start skip every random drop below. Small gold and big
    /// gold exclude each other. Material, material-up and the ancient token each use their own
    /// roll, so one death can drop several pickups.
    /// </summary>
    void checkDropWhenDie(Actor _ac)
    {
        //Check dropNormalEnemy
        if (_ac.gameObject.GetComponent<Minion>() == null && GameManager.Tutorial != TutorialStep.Step0_Start)
        {
            float a = Random.Range(0f, 100f);
            // With key 0, 1 and 2 the small-gold threshold is 7, 10 and 13. Big gold needs a ≥
            // 99.9, 99.7 and 99.5, giving 0.1%, 0.3% and 0.5%.
            if (a < 7 + 3 * (int)GameManager.key_EasyHardHelll)//7% / 10%/ 13%
            {//Drop vàng
                checkdropGold(_ac, (int)MoneyGold.SmallGold);
            }
            else if(a >= (99.9f - 0.2f * (int)GameManager.key_EasyHardHelll))//0.1% / 0.3% / 0.5%
            {//Drop big Gold
                checkdropGold(_ac, (int)MoneyGold.BigGold);                   
            }
            // Only ids below 100 roll ordinary material. Golden enemies (100 to 104) get their own
            // roll in checkDropMaterialSpecial instead.
            if (_ac.Id < 100)
            {
                checkDropMaterial(_ac);
            }
           
            // Key 0 never rolls material-up or ancient tokens. t1 picks at most one material-up
            // type, and t2 separately decides the token.
            if ((int)GameManager.key_EasyHardHelll > 0)
            {
                float t1 = Random.Range(0f, 100f);
                float t2 = Random.Range(0f, 100f);
                if ((int)GameManager.key_EasyHardHelll == 1) //Hell
                {
                    // Cumulative bands for key 1: below 0.7 gives type 100 (0.7%), 0.7 to 1.7
                    // gives 101 (1%), and 1.7 to 2.4 gives 102 (0.7%).
                    if (t1 < 0.7f)
                    {
                        checkDropMaterialUp(_ac,100);
                    }
                    else if (t1 < 1.7f)
                    {
                        checkDropMaterialUp(_ac, 101);
                    }
                    else if (t1 < 2.4f)
                    {
                        checkDropMaterialUp(_ac, 102);
                    }

                    if (t2 < 2f)
                    {
                        checkDropAncientToken(_ac);
                    }

                }
                else if ((int)GameManager.key_EasyHardHelll == 2)//hellll
                {
                    // Key 2 keeps the key-1 bands and adds 103 for 2.4 to 2.9 (0.5%), 104 for 2.9
                    // to 4.1 (1.2%) and 105 for 4.1 to 4.6 (0.5%). The total chance is 4.6%.
                    if (t1 < 0.7f)
                    {
                        checkDropMaterialUp(_ac, 100);
                    }
                    else if (t1 < 1.7f)
                    {
                        checkDropMaterialUp(_ac, 101);
                    }
                    else if (t1 < 2.4f)
                    {
                        checkDropMaterialUp(_ac, 102);
                    }
                    else if (t1 < 2.9f)
                    {
                        checkDropMaterialUp(_ac, 103);
                    }
                    else if (t1 < 4.1f)
                    {
                        checkDropMaterialUp(_ac, 104);
                    }
                    else if (t1 < 4.6f)
                    {
                        checkDropMaterialUp(_ac, 105);
                    }

                    // The ancient token chance rises from 2% at key 1 to 5% here.
                    if (t2 < 5f)
                    {
                        checkDropAncientToken(_ac);
                    }


                }
            }
        }
        // Scripted tutorial blue items do not depend on the minion or Step0 checks. Incrementing
        // countDropItem makes each scripted drop happen once, when the counter matches.
        if (GameManager.Tutorial == TutorialStep.Step3_Click2 && GameManager.countDropItem == (int)DropItemTutorial.FirstTimeDropBlue)//1
        {
            DropItem(_ac, (int)ItemColor.Blue);
            GameManager.countDropItem++;
        }
        else if (GameManager.Tutorial ==  TutorialStep.Step16_Finish&& GameManager.countDropItem == (int)DropItemTutorial.SecondTimeDropBlue)//5
        {
            DropItem(_ac, (int)ItemColor.Blue);
            GameManager.countDropItem++;
        }
        else if (GameManager.Tutorial != TutorialStep.Step3_Click2 && GameManager.Tutorial !=  TutorialStep.Step16_Finish && _ac.gameObject.GetComponent<Minion>() == null)
        {
            // During Step3_Click2 or Step16_Finish, no random item is rolled even when the
            // scripted counter does not match.
            checkdropItem(_ac);
        }
    }
    /// <summary>
    /// Key 1 gives type 1000 at 2%. Every other key gives type 1000 at 5% and type 1001 at 0.1%.
    /// </summary>
    void checkDropMaterialSpecial(Actor _ac)
    {
        float t1 = Random.Range(0f, 100f);
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 1:
                if (t1 < 2f)//2%
                {
                    DropMaterialSpecial(_ac, 1000);
                }
                break;
            default:
                if (t1 < 5f)//5%
                {
                    DropMaterialSpecial(_ac, 1000);
                }
                else if (t1 >= 99.9f)//0.1%
                {
                    DropMaterialSpecial(_ac, 1001);
                }
                break;
        }
    }
    
    void DropMaterialSpecial(Actor _ac, int _typeUp)
    {
        GameObject _Rect = PoolFactory.Spawn(_materialSpecial);
        SetPos(_Rect, _ac.transform);
        _Rect.GetComponent<MaterialDrop>().type = _typeUp;
    }
    /// <summary>
    /// Ids below 80 drop at 4%, 6% or 8% by key. Bosses (80 to 99) drop only at key 2, at 10%.
    /// </summary>
    void checkDropMaterial(Actor _ac)
    {
        if (_ac.Id < 80)
        {
            float t1 = Random.Range(0f, 100f);
            if (t1 < (4 + 2 * (int)GameManager.key_EasyHardHelll))//4%/6%/8%
            {
                DropMaterial(_ac);
            }
        }
        else
        {
            switch ((int)GameManager.key_EasyHardHelll)
            {
                case 2:
                    float t1 = Random.Range(0f, 100f);
                    if (t1 < 10f)//10%
                    {
                        DropMaterial(_ac);
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// The material type is the enemy's own Id, unlike material-up and special drops, which take a
    /// fixed type code.
    /// </summary>
    void DropMaterial(Actor _ac)
    {
        GameObject _Rect = PoolFactory.Spawn(_material);
        SetPos(_Rect, _ac.transform);
        _Rect.GetComponent<MaterialDrop>().type = _ac.Id;
    }

    /// <summary>
    /// Token drops carry no type or amount; they only get placed and jumped.
    /// </summary>
    void checkDropAncientToken(Actor _ac)
    {
        GameObject _Rect = PoolFactory.Spawn(_ancientToken);
        SetPos(_Rect, _ac.transform);
    }
    void checkDropMaterialUp(Actor _ac, int _typeUp)
    {
        GameObject _Rect = PoolFactory.Spawn(_materialUp);
        SetPos(_Rect, _ac.transform);
        _Rect.GetComponent<MaterialDrop>().type = _typeUp;
    }
    /// <summary>
    /// A blue item drops for t1 below 1, 2 or 3. A gold item drops for t1 ≥ 99.8, 99.6 or 99.4,
    /// which is 0.2%, 0.4% or 0.6%.
    /// </summary>
    void checkdropItem(Actor _ac)
    {
        float t1 = Random.Range(0f, 100f);
        if (t1 < (1 + 1 * (int)GameManager.key_EasyHardHelll))//1/2/3
        {
            DropItem(_ac, (int)ItemColor.Blue);
        }
        else if (t1 >= (99.8f -  0.2f*(int)GameManager.key_EasyHardHelll))//0.2%/0.4%/0.6%
        {
            DropItem(_ac, (int)ItemColor.Gold);
        }
    }
    void DropItem(Actor _ac, int _idColor)
    {
        GameObject _Rect = PoolFactory.Spawn(_item);

        SetPos(_Rect, _ac.transform);
        _Rect.GetComponent<ItemDrop>().idColor = _idColor;
    }

    /// <summary>
    /// Amounts scale with the current Monsterlevel. Big gold gives level × 30 rounded, so level 2
    /// gives 60. Small gold gives level × 3 rounded with a floor of 1, so level 0.1 gives 0.3,
    /// which rounds to 0 and is raised to 1.
    /// </summary>
    void checkdropGold(Actor _ac, int id)
    {
        GameObject _Rect;
        if (id == (int)MoneyGold.BigGold)
        {
            _Rect = PoolFactory.Spawn(_gold);
            _Rect.GetComponent<AllDrop>().number = Mathf.RoundToInt(_UIGamePlay._SpawnEnemy.Monsterlevel * 30);
        }
        else
        {
            _Rect = PoolFactory.Spawn(_goldSmall);
            int _num = Mathf.RoundToInt(_UIGamePlay._SpawnEnemy.Monsterlevel * 3);
            if (_num < 1)
            {
                _num = 1;
            }
            _Rect.GetComponent<AllDrop>().number = _num;
        }
        SetPos(_Rect, _ac.transform);
    }
    /// <summary>
    /// The integer roll 0 to 99 gives gems below 60 (60%) and souls otherwise (40%). Amounts come
    /// from the RewardGhost enum values.
    /// </summary>
    void checkDropWhiteGhost(Transform pos)
    {
        GameObject _Rect;
        int type = Random.Range(0, 100);
        if (type < 60)
        {
            _Rect = PoolFactory.Spawn(_gemDrop);
            _Rect.GetComponent<AllDrop>().number = (int)RewardGhost.Gems;
        }
        else
        {
            _Rect = PoolFactory.Spawn(_soulDrop);
            _Rect.GetComponent<AllDrop>().number = (int)RewardGhost.Souls;
        }
        SetPos(_Rect, pos);
    }
    /// <summary>
    /// Each prefab placed here needs an AllDrop component. RunDoJump starts from the source
    /// position and receives the current wave count.
    /// </summary>
    void SetPos(GameObject _Obj, Transform pos)
    {
        _Obj.transform.position = new Vector3(pos.position.x, pos.position.y, pos.position.y);
        _Obj.GetComponent<AllDrop>().RunDoJump(pos.position, _UIGamePlay._SpawnEnemy.countWave);
    }
}
