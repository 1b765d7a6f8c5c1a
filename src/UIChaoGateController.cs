/*
 * Runs one battle session from setup to defeat screen. Start resets the static GameManager battle
 * state, loads hero prefabs, spawns up to three heroes with their stats, skills and movement
 * bounds, applies talents, spawns a pet near the first hero, then starts a two-second ready phase.
 * Once that phase ends, Update advances the battle timer and rolls for ghost spawns. Handlers
 * registered in OnEnable show floating combat text, shake the camera, apply rune buffs and move
 * control to the next living hero. When no heroes remain, Lose flags surviving enemies and shows
 * the clear screen after a delay. The hero slots in _allheroes, maxHeroesBattle, _PlayerMain and
 * the isCrit flag are shared across these paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using Framework.Character;
using TelraNor.Util;
using Framework.Attributes;
using Framework.Talent;
using Framework.PathFinding;
using Com.LuisPedroFonseca.ProCamera2D;
using TelraNor.EventSystem;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class UIChaoGateController : MonoBehaviour
{
    /// <summary>
    /// Indexed by hero id, not by battle slot. LoadPlayer overwrites entries for the ids listed in
    /// GameManager.heroesBattle, so the array must be longer than the largest hero id used there.
    /// </summary>
    public GameObject[] AllPlayer;

    public GameObject btnSetting;
    public GameObject _PlayerMain;
    /// <summary>
    /// Battle slots filled in spawn order by InstancePlayerNormal, so index 0 is the first
    /// non-empty entry of heroesBattle. Unused slots stay null and every loop over this array
    /// checks for that.
    /// </summary>
    GameObject[] _allheroes = new GameObject[3];
    GameObject _Pet;

    public Button _btnDash;
    public Image ImageAutoMode;

    public Framework.UI.TextHealthBar[] _hpBars;

    /// <summary>
    /// Counts spawned heroes. During spawning it is the next free slot in _allheroes and posY;
    /// afterwards BuffHpAllHero and BuffRune use it as their loop bound.
    /// </summary>
    int maxHeroesBattle;

    int count;

    /// <summary>
    /// Slot index in _allheroes of the hero under player control. It starts at 0, the hero made
    /// _PlayerMain at spawn.
    /// </summary>
    int idHrControl = 0;

    int idHrUse;

    /// <summary>
    /// Seconds accumulated toward the next ghost roll. It only grows while the battle timer runs.
    /// </summary>
    float timeGhostBlack = 0;

    public Transform pointMid;
    public Transform pointBG, pointObstacle, pointCanvasText;

    public Text TextStage;
    public Text[] TextLevelHero;

    /// <summary>
    /// Spawn heights per slot. Slot 0 stands at x 0; slots 1 and 2 stand at x -1, giving (0,-1.25),
    /// (-1,-2.45) and (-1,0.05).
    /// </summary>
    float[] posY = new float[] { -1.25f, -2.45f, 0.05f };

    /// <summary>
    /// isReadyGo stays true until EndReadyGo clears it after two seconds. isWinLose is set once by
    /// Lose. Update only counts time while neither is set.
    /// </summary>
    public bool isWinLose, isReadyGo = true;
    /// <summary>
    /// Set by a crit event and consumed by the next enemy damage text in OnGetHit. The crit message
    /// must arrive before its damresult for the crit style to be used.
    /// </summary>
    bool isCrit = false;

    public ETCJoystick _joystick;

    public SpawnEnemiesChaoGate _SpawnEnemy;

    public ProCamera2D _cam1;

    public SetDataHeroesGamePlay _DataHrGP;

    public RunReadyGo _RunReadyGo;

    public SetSkillGamePlay _setSkill;

    public SetTextTimeBattle _setText;

    public PrefabGamePlay _prefab;

    public Sprite[] spriteAutoMode;

    float curTimeBattle;

    List<Actor> _listObstacle;

    GameObject _clearUI;

    public ShowUI _showUI;


    /// <summary>
    /// Every listener added here is removed in OnDisable with the same handler, so a disabled
    /// controller gets no more combat or rune events.
    /// </summary>
    void OnEnable()
    {
        EventManager.RegisterListener("HeroKiller", ChangeControlAndLose);
        EventManager.RegisterListener("EatRune", BuffRune);

        Messenger.AddListener<Actor, Actor>("evade", OnEvade);
        Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        Messenger.AddListener<Actor, int>("tryattack", TryAttack);
        Messenger.AddListener<GameObject, float>("buffh", OnBuffHealth);
    }

    void OnDisable()
    {
        EventManager.RemoveListener("HeroKiller", ChangeControlAndLose);
        EventManager.RemoveListener("EatRune", BuffRune);

        Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
        Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
        Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        Messenger.RemoveListener<Actor, int>("tryattack", TryAttack);
        Messenger.RemoveListener<GameObject, float>("buffh", OnBuffHealth);
    }

    /// <summary>
    /// Adds the health-buff status when the object has an Actor with a status engine, then shows
    /// the heal amount. The text is shown even when no Actor is found.
    /// </summary>
    void OnBuffHealth(GameObject actorGO, float diff)
    {
        if (actorGO == null) return;
        Actor ac = actorGO.GetComponent<Actor>();
        if (ac != null && ac.StatusEngine != null)
            ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);

        InstanceText(actorGO.transform, _prefab.textHpFly, diff);
    }

    void Awake()
    {
        // Loaded once here so ShowUIClear can instantiate it later without another resource
        // lookup.
        _clearUI = Resources.Load<GameObject>("UIGP/systemClearChaoGate");
    }

    void Start()
    {

        // OnclickPause sets the time scale to 0, so a new session starts by restoring normal
        // speed.
        Time.timeScale = 1;

        GameManager.isMS = 1;
        GameManager.coinStage = 0;

        GameManager.isStop = 0;
        GameManager.NextWave = false;
        GameManager.isLose = false;
        // The static lists carry over between scenes; clearing them before spawning means
        // AllHeroes holds only this battle's heroes.
        GameManager.AllEnemies.Clear();
        GameManager.AllHeroes.Clear();
        GameManager.AllDropMaterial.Clear();
        DataController.ItemDropShow.Clear();

        GameManager.isReplayChaoGate = false;

        // Order matters: spawning reads AllPlayer, and SetTalent, InstancePet and SetImageAutoMode
        // all read the spawned heroes or _PlayerMain.
        LoadPlayer();

        // The integer overload excludes the upper bound, so one of the three map tracks is picked
        // with equal chance.
        switch (Random.Range(0, 3))
        {
            case 0:
                SetSound("Map0");
                break;
            case 1:
                SetSound("Map1");
                break;
            case 2:
                SetSound("Map2");
                break;
        }

        InstanceBg();
        InstancePlayerNormal();
        SetTalent();

        InstancePet();
        SetTextLevel();

        SetImageAutoMode();

        _setSkill.SetIconSkill(GameManager.heroesBattle[0]);
        ReadyGo();

        // Records a rating attempt in GameManager.isRate. The subscription is added on every Start
        // and never removed in the code shown.
        UniRate.Instance.OnUserAttemptToRate += () =>
        {
            GameManager.isRate = 1;
        };
    }

    void LoadPlayer()
    {
        // An entry of -1 marks an empty battle position, and no prefab is loaded for it.
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                AllPlayer[GameManager.heroesBattle[i]] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/" + GameManager.nameLoadResourceHeroes[GameManager.heroesBattle[i]]) as GameObject;
            }
        }
    }

    void ReadyGo()
    {
        // EndReadyGo clears isReadyGo after two seconds, which starts the timer in Update; the
        // countdown UI and the spawner start their own ready sequence alongside it.
        StartCoroutine(EndReadyGo());
        _RunReadyGo.StartRunReadyGo();
        _SpawnEnemy.RunReadyGo();
    }

    IEnumerator EndReadyGo()
    {
        yield return new WaitForSeconds(2);
        isReadyGo = false;
    }

    void SetSound(string _text)
    {
        // Triggers the clip only when it is not already playing on the first playlist controller,
        // so a track carried over from another scene is not restarted.
        if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying(_text))
        {
            MasterAudio.TriggerPlaylistClip(_text);
        }
    }

    void Update()
    {
        if (!isWinLose && !isReadyGo)
        {
            curTimeBattle += Time.deltaTime;
            _setText.SetTextTime(curTimeBattle);
            InstanceGhost();
        }
    }

    void InstanceGhost()
    {
        timeGhostBlack += Time.deltaTime;
        // Every 40 seconds of battle time the counter resets and Random.Range(0,100) gives 0–99.
        // Values below 50 spawn a ghost, which is half the rolls, or about one ghost per 80
        // seconds.
        if (timeGhostBlack > 40)
        {
            timeGhostBlack = 0;
            int r = Random.Range(0, 100);
            if (r < 50)
            {
                _SpawnEnemy.InstanceGhostBlack();
            }
        }
    }

    void InstancePlayerNormal()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                // The battle position i and the spawn slot can differ. For heroesBattle {-1, 3,
                // 5}, hero 3 takes slot 0 at (0,-1.25) but uses _hpBars[1] and
                // _setSkill._actors[1] below, which are indexed by i.
                GameObject _hr = PoolFactory.Spawn(AllPlayer[GameManager.heroesBattle[i]], new Vector3(maxHeroesBattle == 0 ? 0 : -1, posY[maxHeroesBattle], 0), Quaternion.identity);
                _allheroes[maxHeroesBattle] = _hr;

                Actor _ac = _hr.GetComponent<Actor>();
                // Every hero is wired to the same joystick and buttons. The PlayerInput.Active
                // flag decides which hero reacts.
                _ac.PlayerInput.SetButtons(_joystick, _btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
                SetDataHero(_hr, GameManager.heroesBattle[i]);

                GameManager.AllHeroes.Add(_hr);

                CollectAllItems _get = _hr.GetComponent<CollectAllItems>();
                // Takes the UIGamePlayTest component from this controller's own GameObject.
                _get._UIGamePlay = GetComponent<UIGamePlayTest>();
                _get.percentGold = _DataHrGP.percentGold;

                _ac.Health.Invincible = false;

                PathFinder p1 = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
                MovementEngine m1 = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();

                SetBoundStart(p1);
                SetBoundStart(m1);

                // The first spawned hero becomes the controlled one. Its input is turned off here
                // and turned back on by SetImageAutoMode in Start when auto mode is off.
                if (maxHeroesBattle == 0)
                {
                    _PlayerMain = _allheroes[0];
                    _ac.PlayerInput.Active = false;
                    SetEffMainHero();
                    _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
                }
                else
                {
                    // Heroes not under control keep input off, and skill 6 is locked on them. For
                    // the controlled hero, SetImageAutoMode toggles skill 6 together with auto
                    // mode.
                    _ac.PlayerInput.Active = false;
                    SkillEngine _sk = _allheroes[maxHeroesBattle].GetComponent<SkillEngine>();
                    if (_sk != null)
                    {
                        if (_sk.GetSkillById(6) != null)
                        {
                            _sk.GetSkillById(6).IsLocked = true;
                        }
                    }
                }

                maxHeroesBattle++;

                _hpBars[i].Initialize(_ac);
                _setSkill._actors[i] = _ac;
            }
        }
        // Runs once after the loop, with the first spawned hero or with null if heroesBattle has
        // no entries.
        _setSkill.InitPlayerMain(_PlayerMain);
    }

    void SetEffMainHero()
    {
        if (_PlayerMain != null)
        {
            Actor _Ac = _PlayerMain.GetComponent<Actor>();
            _Ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusMainHero, false);
        }
    }

    /// <summary>
    /// Limits movement to x from -5.5 to 5.5 and y from -4.4 to 1.4. InstancePlayerNormal applies
    /// it to both the PathFinder and the MovementEngine of each hero.
    /// </summary>
    void SetBoundStart(BaseMovementEngine _move)
    {
        _move.MovementBound.XHigh = 5.5f;
        _move.MovementBound.XLow = -5.5f;
        _move.MovementBound.YHigh = 1.4f;
        _move.MovementBound.YLow = -4.4f;
    }

    void SetDataHero(GameObject ObjHero, int idHr)
    {
        // SetDataInfo loads the hero's values into _DataHrGP, and the lines below copy them into
        // the hero's AttributeGroup. Values that are divided by 100 go in as fractions of their
        // percentage.
        _DataHrGP.SetDataInfo(idHr);

        AttributeGroup _at = ObjHero.GetComponent<AttributeGroup>();
        _at.SetBaseValue("hp", _DataHrGP._StatHr.hp);
        _at.SetBaseValue("attack", _DataHrGP._StatHr.attack);
        _at.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100);
        _at.SetBaseValue("speed", _DataHrGP.speedTrust);
        _at.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed);
        _at.SetBaseValue("armor", _DataHrGP._StatHr.armor);
        _at.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100);
        _at.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100);
        _at.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100);

        _at.SetBaseValue("add_speed", _DataHrGP.speed);
        _at.SetBaseValue("backstab mul", _DataHrGP.percentAtkAfter / 100);
        _at.SetBaseValue("life steal", _DataHrGP.percentLifeSteal / 100);
        _at.SetBaseValue("dmg receive mul", _DataHrGP.percentReceive / 100);
        _at.SetBaseValue("crit mul", _DataHrGP.critDamage / 100);
        _at.SetBaseValue("hurt chance", _DataHrGP.percentHurt / 100);
        _at.SetBaseValue("boss dmg receive mul", _DataHrGP.percentReduceBossDmg / 100);
        _at.SetBaseValue("crit dmg receive mul", _DataHrGP.percentReduceCritDmg / 100);

        ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);

        // Six skill slots. Stored levels are 1-based and SetLevel takes 0-based levels, so a
        // stored 3 becomes SetLevel(i, 2). A stored 0 leaves the skill locked instead.
        for (int i = 0; i < 6; i++)
        {

            if (_DataHrGP._InfoHr.lvlSk[i] > 0)
            {
                BaseLevelUpgrader _lv = ObjHero.GetComponent<BaseLevelUpgrader>();
                _lv.SetLevel(i, _DataHrGP._InfoHr.lvlSk[i] - 1);
            }
            else
            {
                SkillEngine _sk = ObjHero.GetComponent<SkillEngine>();
                if (_sk != null)
                {
                    if (_sk.GetSkillById(i) != null)
                    {
                        _sk.GetSkillById(i).IsLocked = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Talents can only act on registered actors, so every spawned hero is registered first. Each
    /// listed talent is then added once if the player's level in it is above zero.
    /// </summary>
    void SetTalent()
    {
        for (int i = 0; i < _allheroes.Length; i++)
        {
            if (_allheroes[i] != null)
            {
                TalentManager.Instance.AddActor(_allheroes[i].GetComponent<Actor>());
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

    /// <summary>
    /// Sets 0, 1 and 2 read the attack, defence and support level arrays. Any other set id adds
    /// nothing.
    /// </summary>
    void AddTalent(int setId, int talentId)
    {
        switch (setId)
        {
            case 0:
                if (GameManager.levelTalentAtkFake[talentId] > 0)
                {
                    TalentManager.Instance.AddTalent(setId, talentId);
                }
                break;
            case 1:
                if (GameManager.levelTalentDefFake[talentId] > 0)
                {
                    TalentManager.Instance.AddTalent(setId, talentId);
                }
                break;
            case 2:
                if (GameManager.levelTalentSupportFake[talentId] > 0)
                {
                    TalentManager.Instance.AddTalent(setId, talentId);
                }
                break;
        }
    }

    public void InstanceBg()
    {
        // Always loads background 0, then parents it under pointBG at unit scale. Grid obstacles
        // are initialized only after it is placed.
        GameObject _bg = Instantiate(Resources.Load<GameObject>("BgGP/" + 0), pointBG.position, Quaternion.identity) as GameObject;
        _bg.transform.SetParent(pointBG);
        _bg.transform.localScale = Vector3.one;

        GridManager.Instance.InitializeObstacles();
    }

    void InstancePet()
    {
        // Spawned one unit to the left of the controlled hero. This needs _PlayerMain, so at least
        // one hero must have been spawned.
        _Pet = Instantiate(Resources.Load("Pet"), _PlayerMain.transform.position - new Vector3(1, 0, 0), Quaternion.identity) as GameObject;
        _Pet.GetComponent<PetController>().Player = _PlayerMain;
        _Pet.GetComponent<PetController>()._UIGamePlay = gameObject;
    }

    void OnCrit(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null) return;
        isCrit = true;
    }

    void OnEvade(Actor _attacker, Actor _def)
    {
        if (_def == null || _attacker == null) return;
        // The evade text rises from the defender and the miss text from the attacker. Each starts
        // at a small random offset and moves 0.8 units up over 0.5 seconds.
        GameObject _tx = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        _tx.transform.DOMoveY(_tx.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);

        GameObject _txM = PoolFactory.Spawn(_prefab.textMiss, _attacker.transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        _txM.transform.DOMoveY(_txM.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
    }

    void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill)
    {
        if (_def == null) return;
        // Damage of 1 or less and hits on invincible actors show no text. Team 0 uses the player
        // damage style, and any other team uses the enemy style.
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
        if (_attacker == null) return;
        // Shakes only for the controlled hero, matched by Actor.Id. Hero 0 shakes on skills 2 or 4
        // and hero 2 on skill 0, always with preset 1.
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
                default: break;
            }
        }
    }


    void SetTextLevel()
    {
        // Loops over the length of TextLevelHero and indexes heroesBattle by the same i, so each
        // label shows the level of the hero at that battle position.
        for (int i = 0; i < TextLevelHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                TextLevelHero[i].text = GameManager.levelHero[GameManager.heroesBattle[i]].ToString();
            }
        }
    }

    void ChangeControlAndLose(EventParam param)
    {
        GameObject _hrDie = param.data as GameObject;
        // If heroes remain in AllHeroes, control moves only when the dead hero was the controlled
        // one. If none remain, the camera turns to the spawner and Lose opens the clear screen
        // after 4 seconds.
        if (GameManager.AllHeroes.Count > 0)
        {
            if (_hrDie == _PlayerMain)
            {
                ChangeControl();
            }
        }
        else
        {
            _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
            Lose(4);
        }
    }

    public void ChangeControl()
    {
        // idHrControl only increases, so control moves forward through the slots and never returns
        // to an earlier hero. When a slot is empty or its hero is dead the method calls itself to
        // skip to the next one.
        if (idHrControl < _allheroes.Length - 1)
        {
            idHrControl++;
            if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<Actor>().Die)
            {
                idHrUse = _allheroes[idHrControl].GetComponent<Actor>().Id;
                checkWhenChangePlayer(idHrControl);

                _setSkill.SetIconSkill(idHrUse);
                _setSkill.InitPlayerMain(_PlayerMain);
            }
            else
            {
                // Each call raises idHrControl by one, and the check against the last slot stops the
                // recursion after at most three steps.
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
        // Input is enabled on the new hero only when auto mode is off. The status effect, the
        // camera target and the pet's owner all move to the new hero.
        _PlayerMain = _allheroes[number];
        if (GameManager.isAuto == false)
        {
            _PlayerMain.GetComponent<PlayerInput>().Active = true;
        }

        SetEffMainHero();
        _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
        _Pet.GetComponent<PetController>().Player = _PlayerMain;
    }

    public void Lose(float _time)
    {
        // The isWinLose check makes Lose run once. Setting it also stops the timer in Update, and
        // each living enemy is flagged as a winner.
        if (!isWinLose)
        {
            isWinLose = true;
            for (int i = 0; i < GameManager.AllEnemies.Count; i++)
            {
                if (GameManager.AllEnemies[i].GetComponent<Actor>() != null)
                {
                    Actor _ac = GameManager.AllEnemies[i].GetComponent<Actor>();
                    if (_ac.Die == false)
                    {
                        _ac.Win = true;
                    }
                }
            }
            HideBtnSettingAndMission();
            StartCoroutine(ShowUIClear(_time));
        }
    }

    IEnumerator ShowUIClear(float _Time)
    {
        // Waits in scaled time, so a pause delays the screen. The battle time is truncated to
        // whole seconds, so 83.9 is shown as 83.
        yield return new WaitForSeconds(_Time);
        GameObject stClear = Instantiate(_clearUI) as GameObject;
        SystemClearChaoGate systemClear = stClear.GetComponent<SystemClearChaoGate>();
        if (systemClear != null)
        {
            if (_SpawnEnemy != null)
            {
                systemClear.numberRound = _SpawnEnemy.countWave;
            }
            systemClear.Time = (int)curTimeBattle;
            systemClear._UIGamePlay = this;
        }
        SetChild(stClear);
    }

    public void BuffHpAllHero(int type, int Hp, bool isNextWave)
    {
        Actor _ac;
        // Only living heroes in spawned slots are buffed. Type 0 adds Hp as a flat amount; any
        // other type treats Hp as a percent of max health.
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                _ac = _allheroes[i].GetComponent<Actor>();
                if (!_ac.Die)
                {
                    if (type == 0)
                    {
                        BuffHP(_ac, Hp, false);
                    }
                    else
                    {
                        BuffPercent(_ac, Hp, 1);
                    }
                }
            }
        }
    }

    void BuffPercent(Actor _ac, int percent, int type)
    {
        int _hp = 0;
        // The result is truncated: 20 percent of a 333 max health gives 66.6, which becomes 66.
        _hp = (int)((_ac.Health.MaxHealth * percent) / 100);
        BuffHP(_ac, _hp, false);
    }

    public void BuffHP(Actor _ac, int _hp, bool isSteal)
    {
        if (!isSteal)
        {
            // Adds straight to CurrentHealth; any cap at max health is left to the Health
            // component. Then the buff status and a heal number are shown.
            _ac.Health.CurrentHealth += _hp;
        }
        else
        {
            _ac.Health.CurrentHealth += _hp;
        }
        _ac.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _prefab.StatusBuffHp, false);
        InstanceText(_ac.transform, _prefab.textHpFly, _hp);
    }

    public void OnclickPause()
    {
        // Freezes scaled time, which also holds the WaitForSeconds coroutines here. Start restores
        // the scale when the next session begins.
        Time.timeScale = 0;
        _showUI.ShowUIPauseChaoGate();
    }

    public void OnclickAutoMode()
    {
        GameManager.isAuto = !GameManager.isAuto;
        SetImageAutoMode();
    }

    void SetImageAutoMode()
    {
        // Sprite 0 marks manual mode, with input on and skill 6 unlocked; sprite 1 marks auto
        // mode, with both reversed. The controlled hero must have a SkillEngine with skill 6.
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
        // Hides both buttons only when both references are set.
        if (ImageAutoMode != null && btnSetting != null)
        {
            ImageAutoMode.gameObject.SetActive(false);
            btnSetting.SetActive(false);
        }
    }

    void SetChild(GameObject child)
    {
        // Places the clear screen at the centre of pointMid at unit scale, resetting both the
        // local position and the anchored UI position.
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void InstanceText(Transform pos, GameObject _prefabText, float value)
    {
        // The text appears 1.4 to 1.8 units above the target with a small random horizontal shift.
        // The value is rounded up, so 12.1 shows as 13.
        GameObject _TextUI = PoolFactory.Spawn(_prefabText, pos.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f), 0), Quaternion.identity);
        _TextUI.transform.SetParent(pointCanvasText);
        _TextUI.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
    }

    public void BuffRune(EventParam param)
    {
        Actor _Ac;
        RuneController _Rune = param.data as RuneController;
        // Each living hero gets the rune's effect object and a delayed status. A rune without an
        // effect instead heals each living hero by 20 percent of max health.
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null)
            {
                _Ac = _allheroes[i].GetComponent<Actor>();
                if (!_Ac.Die)
                {
                    if (_Rune.EffRune != null)
                    {
                        GameObject _eff = Instantiate(_Rune.EffRune);
                        _eff.transform.SetParent(_Ac.transform);
                        _eff.transform.localPosition = new Vector3(0, 0, -0.3f);

                        StartCoroutine(AfterEffRune(_Ac, _Rune));
                    }
                    else
                    {
                        BuffPercent(_Ac, 20, 0);
                    }
                }
            }
        }
    }

    IEnumerator AfterEffRune(Actor _ac, RuneController _Rune)
    {
        // After 1.6 seconds the rune text is shown with value 0 and the rune's status is added,
        // keyed by the rune's instance id. Then the rune object is destroyed.
        yield return new WaitForSeconds(1.6f);
        InstanceText(_ac.transform, _Rune.textRune, 0);
        _ac.StatusEngine.AddStatus(_Rune.gameObject, _Rune.GetInstanceID(), _Rune.Status, false);
        Destroy(_Rune.gameObject);
    }

    public void ShakeCamera(int idPreset)
    {
        // The preset index reads from the shake presets set on the ProCamera2DShake singleton.
        ShakePreset _pre = ProCamera2DShake.Instance.ShakePresets[idPreset];
        ProCamera2DShake.Instance.Shake(_pre);

    }

}

public class AttributeHeroes
{
    /// <summary>
    /// The constructor copies each argument into the property of the same name.
    /// </summary>
    public AttributeHeroes(int id, float iatkB, float iatkA, float iatkS, float ihpB, float ihpA, float ihpS, float iarmorB, float iarmorA, float iarmorS)
    {
        this.id = id;
        this.iatkB = iatkB;
        this.iatkA = iatkA;
        this.iatkS = iatkS;
        this.ihpB = ihpB;
        this.ihpA = ihpA;
        this.ihpS = ihpS;
        this.iarmorB = iarmorB;
        this.iarmorA = iarmorA;
        this.iarmorS = iarmorS;
    }

    public int id { get; set; }

    public float iatkB { get; set; }
    public float iatkA { get; set; }
    public float iatkS { get; set; }

    public float ihpB { get; set; }
    public float ihpA { get; set; }
    public float ihpS { get; set; }

    public float iarmorB { get; set; }
    public float iarmorA { get; set; }
    public float iarmorS { get; set; }

}

/// <summary>
/// Marked serializable so Unity's serializer can fill these nested arrays: a chapter holds waves,
/// and each wave holds Children entries.
/// </summary>
[System.Serializable]
public class Chapter
{
    public Waves[] waves;
}

[System.Serializable]
public class Waves
{
    public Children[] children;
}

[System.Serializable]
public class Children
{
    /// <summary>
    /// Each entry carries a level, a hard flag, an id, integer y and x values, and a float time.
    /// </summary>
    public int Lv;
    public bool isHard;
    public int id;
    public int y;
    public int x;
    public float time;
}
