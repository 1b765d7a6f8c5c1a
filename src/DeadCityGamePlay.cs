/*
 * Runs one timed battle that ends in a win when the clock runs out or a loss when the tower's
 * health reaches zero or no heroes remain. Start resets the shared GameManager state, loads and
 * spawns the selected heroes into up to three packed slots, and applies their stats, talents, a
 * pet and UI before a 2-second ready phase. Once that phase ends, Update counts the 120-second
 * timer down, and an elite spawn is requested once at 40 seconds left. Combat feedback such as
 * damage, evade and heal numbers, crit styling and camera shake arrives through the Messenger and
 * EventManager listeners registered in OnEnable. Either outcome sets isWinLose, stops spawning
 * and, after a delay, parents the clear screen under pointMid with the win flag and the remaining
 * seconds.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Firebase.Analytics;
using TelraNor.EventSystem;
using TelraNor.Util;
using Framework.Attributes;
using Framework.Character;
using Framework.Talent;
using Framework.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DeadCityGamePlay : MonoBehaviour
{
    /// <summary>
    /// Indexed by hero id rather than by slot; LoadPlayer fills only the ids listed in
    /// GameManager.heroesBattle.
    /// </summary>
    public GameObject[] AllPlayer;
    public GameObject btnSetting;
    public GameObject _PlayerMain;
    GameObject _Pet;
    public Button _btnDash;
    public Image ImageAutoMode;

    public TextHealthBar[] _hpBars;

    /// <summary>
    /// Spawned heroes packed in battle order, so slot 0 is the first selected hero and starts as
    /// the main hero; the size of three matches the three entries of posY.
    /// </summary>
    GameObject[] _allheroes = new GameObject[3];
    /// <summary>
    /// Number of heroes spawned so far; during InstancePlayerNormal it is also the next free slot
    /// in _allheroes.
    /// </summary>
    int maxHeroesBattle;
    int count;
    /// <summary>
    /// Slot in _allheroes of the hero under control; it starts at 0 and ChangeControl only ever
    /// increases it.
    /// </summary>
    int idHrControl;
    int idHrUse;
    public Transform pointMid, pointObstacle, pointCanvasText;

    public Text[] TextLevelHero;
    public bool isWinLose;
    /// <summary>
    /// Set by the crit message and cleared by the next enemy damage number, so that number uses the
    /// crit text style.
    /// </summary>
    bool isCrit;
    public ETCJoystick _joystick;
    public SpawnEnemiesDeadCity _SpawnEnemy;
    public Com.LuisPedroFonseca.ProCamera2D.ProCamera2D _cam1;
    public SetDataHeroesGamePlay _DataHrGP;
    public RunReadyGo _RunReadyGo;
    public SetSkillGamePlay _setSkill;
    public SetTextTimeBattle _setText;
    public PrefabGamePlay _prefab;
    public Sprite[] spriteAutoMode;
    /// <summary>
    /// Seconds left in the battle; it only decreases once the ready phase is over and no outcome
    /// has been reached.
    /// </summary>
    private float curTimeBattle = 120;

    /// <summary>
    /// Spawn height per packed slot; slot 0 spawns at x 0 and the other slots at x -1.
    /// </summary>
    float[] posY = { -1.25f, -2.45f, 0.05f };
    public GameObject tower;

    /// <summary>
    /// Stays true until EndReadyGo clears it 2 seconds after ReadyGo; while true, Update leaves the
    /// timer untouched.
    /// </summary>
    public bool isReadyGo = true;
    bool isInstanceElite = false;
    /// <summary>
    /// Only ShowUIWin sets this to true; ShowUIClear reads it after its delay, so the value at
    /// display time is what the clear screen gets.
    /// </summary>
    bool isWin = false;
    GameObject _clearUI;
    public ShowUI _showUI;
    /// <summary>
    /// Each listener is removed in OnDisable with the same handler, so disabling and re-enabling
    /// does not register handlers twice.
    /// </summary>
    private void OnEnable()
    {
        EventManager.RegisterListener("HeroKiller", ChangeControlAndLose);
        Messenger.AddListener<int>("hzero", HealthZero);
        Messenger.AddListener<Actor, Actor>("evade", OnEvade);
        Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        Messenger.AddListener<Actor, int>("tryattack", TryAttack);
        Messenger.AddListener<GameObject, float>("buffh", OnBuffHealth);
    }
    private void OnDisable()
    {
        EventManager.RemoveListener("HeroKiller", ChangeControlAndLose);
        Messenger.RemoveListener<int>("hzero", HealthZero);
        Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
        Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        Messenger.RemoveListener<Actor, int>("tryattack", TryAttack);
        Messenger.RemoveListener<GameObject, float>("buffh", OnBuffHealth);
    }
    private void HealthZero(int id)
    {
        // The hzero message carries an instance id; ids of any object other than the tower are
        // ignored, and a tower at zero health is a loss shown after 4 seconds.
        if (tower.GetInstanceID() == id)
        {
            isWin = false;
            Lose(4);
        }
    }
    private void OnBuffHealth(GameObject actorGO, float diff)
    {
        // The heal number is shown even when the object has no Actor; only the status effect needs
        // Actor and StatusEngine.
        if (actorGO == null)
            return;
        var actor = actorGO.GetComponent<Actor>();
        if(actor != null && actor.StatusEngine != null)
        {
            // status
            actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp);
        }
        // text fly
        InstanceText(actorGO.transform, _prefab.textHpFly, diff);
    }

    private void Awake()
    {
        // Loaded once here and instantiated later by ShowUIClear, so showing the outcome does not
        // need another load.
        _clearUI = Resources.Load<GameObject>("UIGP/systemClearDeadCity");
    }
    void Start()
    {
        // GameManager fields are static and keep their values across scene loads, and OnclickPause
        // sets timeScale to 0, so each battle resets them here.
        Time.timeScale = 1;
        GameManager.isMS = 1;
        GameManager.coinStage = 0;
        GameManager.isStop = 0;
        GameManager.NextWave = false;
        GameManager.isLose = false;

        GameManager.AllEnemies.Clear();
        GameManager.AllHeroes.Clear();

        GameManager.AllDropMaterial.Clear();
        DataController.ItemDropShow.Clear();
        GameManager.isReplayChaoGate = false;
        // Order matters: spawning reads the prefabs LoadPlayer puts in AllPlayer, SetTalent reads
        // _allheroes, and InstancePet and SetImageAutoMode need _PlayerMain.
        LoadPlayer();
        // The integer overload of Random.Range excludes its upper bound, so one of the three map
        // tracks is picked.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0: SetSound("Map0"); break;
            case 1: SetSound("Map1"); break;
            case 2: SetSound("Map2"); break;
        }

        InstancePlayerNormal();
        SetTalent();
        InstancePet();
        SetTextLevel();
        SetImageAutoMode();
        _setSkill.SetIconSkill(GameManager.heroesBattle[0]);

        ReadyGo();

        UniRate.Instance.OnUserAttemptToRate += delegate {
            GameManager.isRate = 1;
        };
    }

    void LoadPlayer()
    {
        // An entry of -1 in heroesBattle marks an empty pick and is skipped; other entries load
        // the prefab named for that hero id.
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                AllPlayer[GameManager.heroesBattle[i]] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/" + GameManager.nameLoadResourceHeroes[GameManager.heroesBattle[i]]) as GameObject;
            }
        }
    }

    private void ReadyGo()
    {
        // The coroutine runs alongside the ready animation and the spawner's own ready step, so
        // isReadyGo clears 2 seconds after this call.
        StartCoroutine(EndReadyGo());

        _RunReadyGo.StartRunReadyGo();

        _SpawnEnemy.RunReadyGo();
    }
    IEnumerator EndReadyGo()
    {
        yield return new WaitForSeconds(2.0f);
        isReadyGo = false;
    }
    void SetSound(string _text)
    {
        // Checks the first playlist controller so a track that is already playing is not
        // restarted.
        if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying(_text))
        {
            MasterAudio.TriggerPlaylistClip(_text);
        }
    }
    void Update()
    {
        if (!isWinLose && !isReadyGo)
        {
            curTimeBattle -= Time.deltaTime;
            _setText.SetTextTime(curTimeBattle);

            // The time is clamped to 0 so the clear screen shows 0, and ShowUIWin sets isWinLose,
            // which stops this block from running again.
            if (curTimeBattle <= 0 && !isWinLose)
            {
                curTimeBattle = 0;
                ShowUIWin();
            }
            // With 120 seconds at the start, this fires after 80 seconds of play; isInstanceElite
            // keeps it to one elite request.
            if (curTimeBattle <= 40 && !isInstanceElite)
            {
                _SpawnEnemy.SpawnElite();
                isInstanceElite = true;
            }
        }
    }

    void InstancePlayerNormal()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                // Trace: the first spawned hero goes to (0, -1.25), the second to (-1, -2.45) and
                // the third to (-1, 0.05); maxHeroesBattle is the packed slot while i indexes
                // heroesBattle.
                GameObject _hr = PoolFactory.Spawn(AllPlayer[GameManager.heroesBattle[i]], new Vector3(maxHeroesBattle == 0 ? 0 : -1, posY[maxHeroesBattle]), Quaternion.identity);
                _allheroes[maxHeroesBattle] = _hr;
                Actor _ac = _hr.GetComponent<Actor>();
                // Every hero gets the same joystick and buttons; the Active flag on PlayerInput
                // decides which hero responds.
                _ac.PlayerInput.SetButtons(_joystick, _btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
                SetDataHero(_hr, GameManager.heroesBattle[i]);
                GameManager.AllHeroes.Add(_hr);
                CollectAllItems _collect = _hr.GetComponent<CollectAllItems>();
                _collect._UIGamePlay = GetComponent<UIGamePlayTest>();
                _collect.percentGold = _DataHrGP.percentGold;

                _ac.Health.Invincible = false;

                PathFinder _path = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
                MovementEngine _movement = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
                SetBoundStart(_path);
                SetBoundStart(_movement);

                // The main hero also starts with input inactive here; SetImageAutoMode, called
                // later in Start, turns it on when auto mode is off.
                if (maxHeroesBattle == 0)
                {
                    _PlayerMain = _allheroes[0];
                    _ac.PlayerInput.Active = false;
                    SetEffMainHero();
                    _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
                }
                else
                {
                    _ac.PlayerInput.Active = false;
                    // Heroes that are not the main hero start with skill 6 locked;
                    // SetImageAutoMode only changes that skill on the main hero.
                    var _skill = _allheroes[maxHeroesBattle].GetComponent<SkillEngine>();
                    if (_skill != null && _skill.GetSkillById(6) != null)
                    {
                        _skill.GetSkillById(6).IsLocked = true;
                    }

                }
                maxHeroesBattle++;
                // Health bars and the skill actor list are indexed by the heroesBattle position i,
                // not the packed slot, so a -1 pick leaves its bar uninitialised.
                _hpBars[i].Initialize(_ac);
                _setSkill._actors[i] = _ac;
            }
        }
        _setSkill.InitPlayerMain(_PlayerMain);
    }

    void SetEffMainHero()
    {
        if (_PlayerMain != null)
        {
            // The status is sourced from this object, and the same source id is used for the heal
            // status.
            _PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusMainHero);
        }
    }

    void SetBoundStart(BaseMovementEngine _move)
    {
        // Every hero's pathfinding and movement are clamped to the box from x -6.5 to 6.5 and y
        // -4.4 to 3.
        _move.MovementBound.XHigh = 6.5f;
        _move.MovementBound.XLow = -6.5f;
        _move.MovementBound.YHigh = 3f;
        _move.MovementBound.YLow = -4.4f;
    }

    void SetDataHero(GameObject ObjHero, int idHr)
    {
        // SetDataInfo fills _StatHr, _InfoHr and the other fields read below for this hero, so it
        // must run before they are read.
        _DataHrGP.SetDataInfo(idHr);

        AttributeGroup _HrStat = ObjHero.GetComponent<AttributeGroup>();
        _HrStat.SetBaseValue("hp", _DataHrGP._StatHr.hp);
        _HrStat.SetBaseValue("attack", _DataHrGP._StatHr.attack);
        // Percent values are stored as fractions, for example a crit of 25 becomes 0.25; hp,
        // attack, attack speed, armor and both speed values are passed unchanged.
        _HrStat.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100f);
        _HrStat.SetBaseValue("speed", _DataHrGP.speedTrust);
        _HrStat.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed);
        _HrStat.SetBaseValue("armor", _DataHrGP._StatHr.armor);
        _HrStat.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100f);
        _HrStat.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100f);
        _HrStat.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100f);
        _HrStat.SetBaseValue("add_speed", _DataHrGP.speed);
        _HrStat.SetBaseValue("backstab mul", _DataHrGP.percentAtkAfter / 100f);
        _HrStat.SetBaseValue("life steal", _DataHrGP.percentLifeSteal / 100f);
        _HrStat.SetBaseValue("dmg receive mul", _DataHrGP.percentReceive / 100f);
        _HrStat.SetBaseValue("crit mul", _DataHrGP.critDamage / 100f);
        _HrStat.SetBaseValue("hurt chance", _DataHrGP.percentHurt / 100f);
        _HrStat.SetBaseValue("boss dmg receive mul", _DataHrGP.percentReduceBossDmg / 100f);
        _HrStat.SetBaseValue("crit dmg receive mul", _DataHrGP.percentReduceCritDmg / 100f);
        // The skin is applied through the EquipmentController on the hero's first child.
        ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);
        // Skill levels are stored counting from 1 and SetLevel counts from 0, so lvlSk 3 becomes
        // SetLevel(i, 2), and a level of 0 locks that skill instead.
        for (int i = 0; i < 6; i++)
        {
            if (_DataHrGP._InfoHr.lvlSk[i] > 0)
            {
                ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(i, _DataHrGP._InfoHr.lvlSk[i] - 1);
            }
            else
            {
                var _skill = ObjHero.GetComponent<SkillEngine>();
                if (_skill != null && _skill.GetSkillById(i) != null)
                {
                    _skill.GetSkillById(i).IsLocked = true;
                }
            }
        }
    }

    void SetTalent()
    {
        // All spawned actors are registered with the TalentManager first, then the fixed list of
        // set and talent pairs is added.
        for (int _i = 0; _i < _allheroes.Length; _i++)
        {
            if (_allheroes[_i] != null)
            {
                SingletonMonoBehaviour<TalentManager>.Instance.AddActor(_allheroes[_i].GetComponent<Actor>());
            }
        }

        AddTalent(0, 3);
        AddTalent(0, 4);
        AddTalent(0, 5);
        AddTalent(0, 10);
        AddTalent(0, 11);

        AddTalent(0, 13);
        AddTalent(1, 9);
        AddTalent(2, 5);
        AddTalent(2, 10);
    }

    void AddTalent(int setId, int talentId)
    {
        // The set id picks the level table; a talent is added only when its level there is above
        // 0, and any other set id adds nothing.
        switch (setId)
        {
            case 0:
                if (GameManager.levelTalentAtkFake[talentId] > 0)
                {
                    SingletonMonoBehaviour<TalentManager>.Instance.AddTalent(setId, talentId);
                }
                break;
            case 1:
                if (GameManager.levelTalentDefFake[talentId] > 0)
                {
                    SingletonMonoBehaviour<TalentManager>.Instance.AddTalent(setId, talentId);
                }
                break;
            case 2:
                if (GameManager.levelTalentSupportFake[talentId] > 0)
                {
                    SingletonMonoBehaviour<TalentManager>.Instance.AddTalent(setId, talentId);
                }
                break;
        }
    }

    void InstancePet()
    {
        // The pet appears one unit to the left of the main hero and follows it;
        // checkWhenChangePlayer moves it to each new main hero.
        _Pet = Instantiate(Resources.Load("Pet"), _PlayerMain.transform.position - new Vector3(1, 0), Quaternion.identity) as GameObject;
        _Pet.GetComponent<PetController>().Player = _PlayerMain;
        _Pet.GetComponent<PetController>()._UIGamePlay = gameObject;
    }

    void OnCrit(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null)
            return;
        isCrit = true;
    }

    void OnEvade(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null)
            return;
        // The evade text appears at the defender and the miss text at the attacker, each with a
        // small random offset, and each rises 0.8 units over 0.5 seconds.
        GameObject _evade = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.5f, 0.8f), 0));
        _evade.transform.DOMoveY(_evade.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
        GameObject _miss = PoolFactory.Spawn(_prefab.textMiss, _attacker.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.5f, 0.8f), 0));
        _miss.transform.DOMoveY(_miss.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
    }

    void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill)
    {
        if (_def == null)
            return;
        // Hits of 1 damage or less and hits on invincible actors show no number; team 0 uses the
        // player-side style, every other team the enemy style.
        if (dmg > 1 && !_def.Health.Invincible)
        {
            if (_def.TeamId == 0)
            {
                InstanceText(_def.transform, _prefab.textDmgPlayerFly, dmg);
            }
            else
            {
                if (isCrit)
                {
                    InstanceText(_def.transform, _prefab.textDmgEnemiesCritFly, dmg);
                    isCrit = false;
                }
                else
                {
                    InstanceText(_def.transform, _prefab.textDmgEnemiesFly, dmg);
                }
            }
        }
    }

    void TryAttack(Actor _attacker, int idSkill)
    {
        if (_attacker == null)
            return;
        // Only the current main hero's attacks are checked; for the listed actor ids and skill ids
        // the camera shakes with preset 1.
        if (_PlayerMain != null && _attacker.TeamId == 0 && _attacker.Id == _PlayerMain.GetComponent<Actor>().Id)
        {
            switch (_attacker.Id)
            {
                case 0:
                    if (idSkill == 2 || idSkill == 4)
                    {
                        ShakeCamera(1);
                    }
                    break;

                case 2:
                    if (idSkill == 0)
                    {
                        ShakeCamera(1);
                    }
                    break;
            }
        }
    }

    void SetTextLevel()
    {
        for (int i = 0; i < TextLevelHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                // Text i shows the level of the hero at heroesBattle position i; -1 entries leave
                // their text unchanged.
                TextLevelHero[i].text = GameManager.levelHero[GameManager.heroesBattle[i]].ToString();
            }
        }
    }

    void ChangeControlAndLose(EventParam param)
    {
        GameObject _hr = param.data as GameObject;
        // If GameManager.AllHeroes is empty when a hero death event arrives, the battle is lost;
        // otherwise control moves on only when the dead hero was the main hero.
        if (GameManager.AllHeroes.Count > 0)
        {
            if (_hr == _PlayerMain)
            {
                ChangeControl();
            }
        }
        else
        {
            _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
            isWin = false;
            Lose(4);
        }
    }

    /// <summary>
    /// Moves to the next slot after idHrControl that holds a living hero, recursing past empty or dead slots. Control never
    /// moves back to an earlier slot; past the last one, the camera falls back to the spawner.
    /// </summary>
    public void ChangeControl()
    {
        if (idHrControl < _allheroes.Length - 1)
        {
            idHrControl++;
            if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<Actor>().Die)
            {
                // idHrUse is the Actor Id used for skill icons, not the slot index in idHrControl.
                idHrUse = _allheroes[idHrControl].GetComponent<Actor>().Id;
                checkWhenChangePlayer(idHrControl);
                _setSkill.SetIconSkill(idHrUse);
                _setSkill.InitPlayerMain(_PlayerMain);
            }
            else
            {
                ChangeControl();
            }
        }
        else
        {
            _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
        }
    }

    void checkWhenChangePlayer(int number)
    {
        // Input is turned on only when auto mode is off; the new main hero also gets the main-hero
        // status, the camera and the pet.
        _PlayerMain = _allheroes[number];

        if (!GameManager.isAuto)
        {
            _PlayerMain.GetComponent<PlayerInput>().Active = true;
        }

        SetEffMainHero();
        _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
        _Pet.GetComponent<PetController>().Player = _PlayerMain;

    }

    public void MakeWinHeroes()
    {
        // Only heroes that are still alive are flagged as winners.
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _hrWin = _allheroes[i].GetComponent<Actor>();
                if (!_hrWin.Die)
                {
                    _hrWin.Win = true;
                }
            }
        }
    }
    /// <summary>
    /// Surviving the countdown is a win: isWin is set here, and the clear screen receives it.
    /// </summary>
    public void ShowUIWin()
    {
        // Living enemies are disabled rather than flagged as winners, so they stop acting while
        // the clear screen waits 2 seconds.
        isWinLose = isWin = true;
        _SpawnEnemy.StopSpawn();
        MakeWinHeroes();
        for (int _i = 0; _i < GameManager.AllEnemies.Count; _i++)
        {
            if (GameManager.AllEnemies[_i].GetComponent<Actor>() != null)
            {
                Actor _ene = GameManager.AllEnemies[_i].GetComponent<Actor>();
                if (!_ene.Die)
                {
                    _ene.enabled = false;
                }
            }
        }
        StartCoroutine(ShowUIClear(2.0f));
    }

    public void Lose(float _time)
    {
        // Only the first outcome counts: once isWinLose is set, later calls do nothing.
        if (!isWinLose)
        {
            isWinLose = true;
            _SpawnEnemy.StopSpawn();
            for (int _i = 0; _i < GameManager.AllEnemies.Count; _i++)
            {
                if (GameManager.AllEnemies[_i].GetComponent<Actor>() != null)
                {
                    Actor _ene = GameManager.AllEnemies[_i].GetComponent<Actor>();
                    if (!_ene.Die)
                    {
                        // On a loss, living enemies are flagged as winners and living heroes get
                        // their input turned back on.
                        _ene.Win = true;

                    }
                }
            }
            for (int _i = 0; _i < GameManager.AllHeroes.Count; _i++)
            {
                if (GameManager.AllHeroes[_i] != null && GameManager.AllHeroes[_i].GetComponent<Actor>() != null)
                {
                    Actor _ene = GameManager.AllHeroes[_i].GetComponent<Actor>();
                    if (!_ene.Die)
                    {
                        _ene.PlayerInput.Active = true;
                    }
                }
            }
            HideBtnSettingAndMission();
            StartCoroutine(ShowUIClear(_time));
        }

    }

    IEnumerator ShowUIClear(float _Time)
    {
        yield return new WaitForSeconds(_Time);

        // The clear screen reads isWin and curTimeBattle when it appears, and the cast truncates,
        // for example 37.8 seconds becomes 37.
        GameObject _st = Instantiate(_clearUI);
        SystemClearDeadCity _sys = _st.GetComponent<SystemClearDeadCity>();
        _sys.isWin = isWin;
        _sys._time = (int) curTimeBattle;
        SetChild(_st);
    }

    public void BuffHpAllHero(int type, int Hp, bool isNextWave)
    {
        // Type 0 adds a flat amount of health; any other type treats Hp as a percentage of each
        // living hero's maximum health.
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                Actor _hr = _allheroes[i].GetComponent<Actor>();
                if (!_hr.Die)
                {
                    if (type == 0)
                    {
                        BuffHP(_hr, Hp, false);
                    }
                    else
                    {
                        BuffPercent(_hr, Hp, 1);
                    }
                }
            }
        }
    }
    void BuffPercent(Actor _ac, int percent, int type)
    {
        int _hpBuff = 0;
        // Example: a MaxHealth of 800 and a percent of 15 give 120; the int cast drops any
        // fraction.
        _hpBuff = (int)(_ac.Health.MaxHealth * percent / 100f);
        BuffHP(_ac, _hpBuff, false);

    }
    public void BuffHP(Actor _ac, int _hp, bool isSteal)
    {
        if (!isSteal)
        {
            _ac.Health.CurrentHealth += _hp;
        }
        else
        {
            _ac.Health.CurrentHealth += _hp;
        }
        // Each heal adds the heal status and a floating number showing the amount.
        _ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp);
        InstanceText(_ac.transform, _prefab.textHpFly, _hp);
    }

    public void OnclickPause()
    {
        // With timeScale at 0, Time.deltaTime is 0, so the battle timer stops, and scaled
        // WaitForSeconds delays such as the clear screen delay also wait.
        Time.timeScale = 0;
        _showUI.ShowUIPauseChaoGate();
    }

    public void OnclickAutoMode()
    {
        // The toggle is logged to Firebase Analytics with the current stage as a parameter.
        GameManager.isAuto = !GameManager.isAuto;
        SetImageAutoMode();
        FirebaseAnalytics.LogEvent("Auto Mode",
        new Parameter(FirebaseAnalytics.EventSelectContent, (int)GameManager.stage));
    }

    void SetImageAutoMode()
    {
        // Only the main hero changes: manual mode turns on its input and unlocks skill 6, and auto
        // mode turns its input off and locks skill 6.
        if (!GameManager.isAuto)
        {
            ImageAutoMode.sprite = spriteAutoMode[0];
            _PlayerMain.GetComponent<PlayerInput>().Active = true;
            _PlayerMain.GetComponent<SkillEngine>().GetSkillById(6).IsLocked = false;
        }
        else
        {
            ImageAutoMode.sprite = spriteAutoMode[1];
            _PlayerMain.GetComponent<PlayerInput>().Active = false;
            _PlayerMain.GetComponent<SkillEngine>().GetSkillById(6).IsLocked = true;
        }
        ImageAutoMode.SetNativeSize();
    }

    public void HideBtnSettingAndMission()
    {
        ImageAutoMode.gameObject.SetActive(false);
        btnSetting.SetActive(false);
    }

    void SetChild(GameObject child)
    {
        // The clear screen is placed at the centre of pointMid with unit scale, whatever its
        // prefab transform was.
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }

    public void InstanceText(Transform pos, GameObject _prefabText, float value)
    {
        // The text spawns 1.4 to 1.8 units above the target with a small sideways jitter, and the
        // value is rounded up, so 12.1 damage shows as 13.
        GameObject _text = PoolFactory.Spawn(_prefabText, pos.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(1.4f, 1.8f), 0));
        _text.transform.SetParent(pointCanvasText);
        _text.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
    }

    public void ShakeCamera(int idPreset)
    {
        // Uses the shake presets on the ProCamera2DShake singleton; the id must be a valid index
        // into that list.
        var _preset = Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.ShakePresets[idPreset];
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.Shake(_preset);
    }
}
