/*
 * Runs one side-scrolling battle scene. Start resets GameManager's shared state and loads the hero
 * prefabs. It builds the background, heroes, optional dragon and pet, applies challenge modifiers
 * and talents, and walks the heroes to their start spots. RunStart arrivals count down through
 * CompleteStart into ready-go, after which Update runs the battle clock and ghost spawns. A wave
 * change walks the heroes one 9.2-wide area right through MovePlayer, and InstanceWave spawns
 * enemies once every hero and the camera tween have reported in. Messages subscribed in OnEnable
 * drive damage text, heals, experience and mission events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Facebook.Unity;
using Firebase.Analytics;
using Framework;
using Framework.Attributes;
using Framework.Character;
using Framework.Item;
using Framework.Util;
using Framework.PathFinding;
using Framework.Skill;
using Framework.Talent;
using Framework.UI;
using TelraNor.EventSystem;
using TelraNor.Util;
using TelraNor.Extensions;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class UIGamePlayTest : MonoBehaviour
{
 /// <summary>
 /// Hero prefabs indexed by hero id, filled by Start from Resources; index 4 is the prefab
 /// InstanceDragon spawns.
 /// </summary>
 public GameObject[] AllPlayer;

 public GameObject[] bgIconHero;

 public GameObject[] textGoldGemSoul;

 public GameObject LetGo;

 public GameObject btnSetting;

 public GameObject TimeMission;

 public GameObject _PlayerMain;

 private GameObject _Pet;

 public GameObject HandMove;

 public GameObject _MissionGP;

 public GameObject bgTimeBattle;

 public GameObject bgTutorial;

 private GameObject tu;

 public UnityEngine.UI.Button BtnMission;

 public UnityEngine.UI.Button _btnDash;

 public UnityEngine.UI.Image ImageAutoMode;

 public UnityEngine.UI.Image[] clipExpHero;

 public Sprite[] spriteAutoMode;

 public Sprite[] spriteAvarBoss;

 /// <summary>
 /// Number of _allheroes slots filled so far, so also the slot the next spawned hero takes; loops
 /// over heroes run up to it.
 /// </summary>
 private int maxHeroesBattle;

 public int crrStage;

 /// <summary>
 /// Countdown shared by the start run and wave moves: set to the number of heroes that begin
 /// walking, decremented by each arrival (and on waves by the camera tween), acted on when it runs
 /// out.
 /// </summary>
 private int count;

 /// <summary>
 /// Slot in _allheroes of the controlled hero; ChangeControl only ever raises it.
 /// </summary>
 private int idHrControl;

 private int idHrUse;

 private int countHr;

 /// <summary>
 /// Health percentage threshold set by checkHealthLeader and compared with the leader in
 /// checkMissionHp; 0 until set.
 /// </summary>
 private int perHP;

 private float maxHpAll;

 private float curHpall;

 /// <summary>
 /// Sum of the values passed to AddHpMax, one per hero death through ChangeControlAndLose;
 /// checkEventStage adds it to the living heroes' max health so dead heroes still weigh in the team
 /// percentage.
 /// </summary>
 private float _maxHpDie;

 /// <summary>
 /// Battle length in seconds; Start copies it into curTimeBattle only when crrStage is 0 or more.
 /// </summary>
 public float timeBattle = 300f;

 public float curTimeBattle;

 /// <summary>
 /// Seconds since the last black or white ghost roll; both grow only while Update runs the battle
 /// and no wave change is pending.
 /// </summary>
 private float timeGhostBlack;

 private float timeGhostWhite;

 /// <summary>
 /// One entry per mission slot: 1 when completed, 0 when failed, copied to the win and lose
 /// screens.
 /// </summary>
 public int[] isFinishMission = new int[3];

 public int[] progressMissionGP = new int[3];

 public Transform pointMid;

 public Transform pointBG;

 public Transform Land;

 private Transform Middle;

 private Transform After;

 public Transform pointObstacle;

 public Transform pointCanvasText;

 public Transform BgTime;

 public Transform pointUpperLeft;

 public Transform pointTop;

 public Transform bgInfoStage;

 public Transform LowerRight;

 public Text TextNameMap;

 public Text TextStage;

 public Text[] TextLevelHero;

 private bool isStop;

 private bool isChallengeCDSkill;

 public bool isWinLose;

 private bool isSkill2Assassin;

 private bool isDesHpPerWave;

 private bool NotRecoverHpWave;

 private bool NextWave;

 public bool isNotGhost;

 /// <summary>
 /// Set by the crit message and consumed by the next enemy damage number in OnGetHit, which is then
 /// drawn in the crit style.
 /// </summary>
 private bool isCrit;

 private bool isChallengeSilent;

 private int percentDesSilent;

 private StageInfo _stageInfo;

 private List<GameObject> allEnemies = new List<GameObject>();

 public ETCJoystick _joystick;

 public SpawnEnemiesTest _SpawnEnemy;

 public ProCamera2D _cam1;

 public ProCamera2DRooms _camRooms;

 public SetDataHeroesGamePlay _DataHrGP;

 public TextHealthBar[] _healthBars;

 public SetSkillGamePlay _setSkill;

 public SetTextTimeBattle _setText;

 public PrefabGamePlay _prefab;

 [HideInInspector]
 public bool isChallengeItem;

 [HideInInspector]
 public bool isChallengeSkillPassive;

 [HideInInspector]
 public bool isChallengeHp;

 [HideInInspector]
 public bool isChallengeAtkSpd;

 [HideInInspector]
 public bool isChallengeAtk;

 [HideInInspector]
 public bool isChallengeSpd;

 [HideInInspector]
 public bool isChallengeCrit;

 [HideInInspector]
 public bool isChallengeArmor;

 [HideInInspector]
 public bool isChallengeDodge;

 [HideInInspector]
 public int percentDesItem;

 [HideInInspector]
 public int percentDesHp;

 [HideInInspector]
 public int percentDesAtkSpd;

 [HideInInspector]
 public int percentDesAtk;

 [HideInInspector]
 public int percentDesSpd;

 [HideInInspector]
 public int percentDesCrit;

 [HideInInspector]
 public int percentDesArmor;

 [HideInInspector]
 public int percentDesDodge;

 [HideInInspector]
 public int percentHurt;

 private GameObject _tut;

 private GameObject _tutTalkingPrefab;

 private GameObject _tutPrefab;

 private GameObject _bgTut;

 private List<Actor> _listObstacle;

 public RunReadyGo _RunReadyGo;

 private float _posx;

 private bool isComplete;

 /// <summary>
 /// Gathering x for each area, indexed by wave: the first moving hero stops 1 unit right of it, the
 /// rest on it, so area 0 gives x 0 and -1.
 /// </summary>
 private float[] posX = new float[3]
 {
  -1f,
  9f,
  17.1f
 };

 /// <summary>
 /// Lane y per hero, indexed by order among the moving heroes, or by slot when spawning.
 /// </summary>
 private float[] posY = new float[3]
 {
  -1.25f,
  -2.45f,
  0.05f
 };

 /// <summary>
 /// True until two seconds after RdGo; while true Update does not run the battle clock.
 /// </summary>
 private bool isReadyGo = true;

 private Actor _actor;

 /// <summary>
 /// Spawned heroes by slot, not by hero id; regular heroes, the dragon and the tutorial companions
 /// share these three slots.
 /// </summary>
 private GameObject[] _allheroes = new GameObject[3];

 private GameObject _levelUpPrefab;

 /// <summary>
 /// Click counter for the mission panel: even clicks open it and pause, odd clicks close it and
 /// resume.
 /// </summary>
 private int countShowMis;

 public ShowUI _showUI;

 /// <summary>
 /// Stage energy cost at the current difficulty, set in checkEnergyListHero and then subtracted by
 /// ReducEnergy.
 /// </summary>
 private int energyStg;

 private GameObject Noti;

 /// <summary>
 /// Every subscription here has a matching removal in OnDisable; a new one must be added to both so
 /// a disabled object stops handling it.
 /// </summary>
 private void OnEnable()
 {
  EventManager.RegisterListener("HeroKiller", ChangeControlAndLose);
  EventManager.RegisterListener("EatRune", BuffRune);
  EventManager.RegisterListener("EatFruit", EatFruit);
  EventManager.RegisterListener("NotificeItemsFull", FullItems);
  MissionGamePlayController.OnMissionCompleted += OnMissionCompleted;
  MissionGamePlayController.OnMissionFailed += OnMissionFailed;
  Messenger.AddListener<Actor, BaseSkill>("cast", OnCastSkill);
  Messenger.AddListener<Actor, Actor>("evade", OnEvade);
  Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
  Messenger.AddListener<Actor, Actor>("crit", OnCrit);
  Messenger.AddListener<Actor, int>("tryattack", TryAttack);
  Messenger.AddListener<GameObject, float>("buffh", OnBuffHealth);
 }

 private void OnDisable()
 {
  EventManager.RemoveListener("HeroKiller", ChangeControlAndLose);
  EventManager.RemoveListener("EatRune", BuffRune);
  EventManager.RemoveListener("EatFruit", EatFruit);
  EventManager.RemoveListener("NotificeItemsFull", FullItems);
  MissionGamePlayController.OnMissionCompleted -= OnMissionCompleted;
  MissionGamePlayController.OnMissionFailed -= OnMissionFailed;
  Messenger.RemoveListener<Actor, BaseSkill>("cast", OnCastSkill);
  Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
  Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
  Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
  Messenger.RemoveListener<Actor, int>("tryattack", TryAttack);
  Messenger.RemoveListener<GameObject, float>("buffh", OnBuffHealth);
 }

 /// <summary>
 /// These lists are static on GameManager, so they are emptied here and the next scene does not
 /// start with this scene's objects.
 /// </summary>
 private void OnDestroy()
 {
  GameManager.AllEnemies.Clear();
  GameManager.AllHeroes.Clear();
 }

 /// <summary>
 /// Answers a "buffh" message with the heal status, the amount floating above the actor and fresh
 /// leader health events; a null actor is ignored.
 /// </summary>
 private void OnBuffHealth(GameObject actorGO, float diff)
 {
  if (actorGO != null)
  {
   Actor component = actorGO.GetComponent<Actor>();
   component.StatusEngine.AddStatus(base.gameObject, base.gameObject.GetInstanceID(), _prefab.StatusBuffHp);
   InstanceText(actorGO.transform, _prefab.textHpFly, diff);
   checkMissionHp();
  }
 }

 /// <summary>
 /// Order matters: heroes must exist before the dragon, silence, talents, pet, level text, exp bars
 /// and start run, since each of these reads _allheroes or _PlayerMain.
 /// </summary>
 private void Start()
 {
  // Time scale and GameManager's flags and lists carry over from earlier scenes, so they are reset
  // before anything spawns.
  Time.timeScale = 1f;
  GameManager.isMS = 1;
  GameManager.coinStage = 0;
  GameManager.isStop = 0;
  GameManager.NextWave = false;
  GameManager.isLose = false;
  GameManager.AllEnemies.Clear();
  GameManager.AllHeroes.Clear();
  GameManager.AllDropMaterial.Clear();
  DataController.ItemDropShow.Clear();
  // From tutorial step 8 on, only the chosen lineup (-1 marks an empty entry) plus prefab 4 is
  // loaded; earlier steps load prefabs 0 to 4 and hide the settings button.
  if (GameManager.Tutorial >= 8)
  {
   for (int i = 0; i < GameManager.heroesBattle.Length; i++)
   {
    if (GameManager.heroesBattle[i] != -1)
    {
     AllPlayer[GameManager.heroesBattle[i]] = Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/" + GameManager.nameLoadResourceHeroes[GameManager.heroesBattle[i]]) as GameObject;
    }
   }
   AllPlayer[4] = (Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/" + GameManager.nameLoadResourceHeroes[4]) as GameObject);
  }
  else
  {
   btnSetting.SetActive(false);
   for (int j = 0; j < 5; j++)
   {
    AllPlayer[j] = (Resources.Load("BaseFramework/Prefabs/Heroes-Fixed/" + GameManager.nameLoadResourceHeroes[j]) as GameObject);
   }
  }
  crrStage = GameManager.stage;
  _stageInfo = DataController.GetStageInfoByIDStage(crrStage);
  // Challenges run before SetTalent so challenge 9 can zero the Fake talent levels that SetTalent
  // reads.
  SetChallenge();
  // Twelve stages per map: 0-11 play Map0, 12-23 Map1, 24-35 Map2, anything else Map0. Integer
  // division truncates toward zero, so a tutorial stage of -1 also gives Map0.
  switch (crrStage / 12)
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
  default:
   SetSound("Map0");
   break;
  }
  InstanceBg();
  InstancePlayerNormal();
  // Values 0 and 1 of _saveSupportStartGame both add the dragon in the next free slot; other
  // values add none.
  if (GameManager.Tutorial > 5)
  {
   if (GameManager._saveSupportStartGame == 0)
   {
    InstanceDragon(new Vector3(-5.5f, posY[maxHeroesBattle], 0f));
   }
   else if (GameManager._saveSupportStartGame == 1)
   {
    InstanceDragon(new Vector3(-5.5f, posY[maxHeroesBattle], 0f));
   }
  }
  if (isChallengeSilent)
  {
   Silent(percentDesSilent);
  }
  SetTalent();
  // A negative stage is the tutorial: no battle clock, the tutorial panel instead, and the
  // scripted Tutorial1 flow.
  if (crrStage >= 0)
  {
   curTimeBattle = timeBattle;
   // Copies the real talent levels into the Fake arrays after SetTalent has read them, so later
   // readers such as the wave heal see real values.
   SetValueSkillTreeFake(false);
   SetTextMapAndStage();
   // Spins the clock icon forever, on independent update so it keeps turning while time scale is
   // 0.
   BgTime.DORotate(new Vector3(0f, 0f, 359f), 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetUpdate(isIndependentUpdate: true)
    .SetLoops(-1);
  }
  else
  {
   bgTutorial.SetActive(true);
   bgTimeBattle.SetActive(false);
   TimeMission.SetActive(false);
   Tutorial1();
  }
  InstancePet();
  SetTextLevel();
  SetClipExp();
  SetImageAutoMode();
  ImageAutoMode.gameObject.SetActive(false);
  // Walks every hero spawned so far to its start spot; CompleteStart follows once all have
  // arrived.
  MovePlayerStart();
  // This dragon is spawned after MovePlayerStart, so the start run does not wait for it, and
  // CompleteStart skips RdGo at this step so the talk sequence takes over.
  if (GameManager.Tutorial == 5)
  {
   InstanceDragon(new Vector3(1f, posY[0], 0f));
   TutorialTalkDragon();
  }
  _setSkill.SetIconSkill(GameManager.heroesBattle[0]);
  // Records that the user tried to rate.
  UniRate.Instance.OnUserAttemptToRate += delegate
  {
   GameManager.isRate = 1;
  };
 }

 private void Update()
 {
  // Runs the clock only during a live stage battle: no result yet, ready-go over, not the
  // tutorial; at 0 it loses with no delay.
  if (!isWinLose && !isReadyGo && crrStage >= 0)
  {
   curTimeBattle -= Time.deltaTime;
   if (curTimeBattle <= 0f && !isWinLose)
   {
    curTimeBattle = 0f;
    Lose(0f);
    isWinLose = true;
   }
   _setText.SetTextTime(curTimeBattle);
   // GameManager.NextWave is set by ShowLetGo; until then ghosts may spawn, and while it is set,
   // walking the controlled hero past the area edge skips the rest of the 4-second wait.
   if (!GameManager.NextWave)
   {
    InstanceGhost();
   }
   else if (_PlayerMain != null && _PlayerMain.transform.position.x >= 5f + 9.2f * (_SpawnEnemy.countWave - 1))
   {
    EndWaitNextWave();
   }
  }
  // Refreshed every frame, even outside battle, so the field follows GameManager's list.
  allEnemies = GameManager.AllEnemies;
 }

 /// <summary>
 /// Starts the clip only when it is not already playing, so the same map music carries on without a
 /// restart.
 /// </summary>
 private void SetSound(string nameSound)
 {
  if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying(nameSound))
  {
   MasterAudio.TriggerPlaylistClip(nameSound);
  }
 }

 /// <summary>
 /// First tutorial step: spawns the tutorial enemies, loops a hand hint sliding to x 450, shows
 /// text 0, and waits in EndMove for the player to touch the joystick.
 /// </summary>
 private void Tutorial1()
 {
  _SpawnEnemy.InstanceEnemyTutorial();
  HandMove.SetActive(value: true);
  HandMove.GetComponent<RectTransform>().DOAnchorPosX(450f, 1f).SetEase(Ease.Linear)
   .SetLoops(-1);
  Tuttext(0, 1);
  // The condition part of the text moves under the tutorial panel, so it hides together with
  // bgTutorial in changeTutAttack.
  _tut.GetComponent<TutorialText>().Condition.transform.SetParent(bgTutorial.transform);
  StartCoroutine(EndMove());
  FB.LogAppEvent("StartTutorial");
 }

 private void TutorialTalkDragon()
 {
  TuttextTalking(12, 6);
 }

 private void TutorialTalkDragonAfter()
 {
  TuttextTalking(27, 6);
 }

 /// <summary>
 /// Sends slot 1's actor away with skill 7, free of its movement bound; when the skill exits, its
 /// health is set to 0 and ready-go starts.
 /// </summary>
 public void TutorialDragonGoAway()
 {
  Actor _actor = _allheroes[1].GetComponent<Actor>();
  _actor.MovementEngine.UsingMovementBound = false;
  _actor.SkillEngine.GetSkillById(7).OnExitEvent.AddListener(delegate
  {
   EndPostionDragon(_actor);
  });
  _actor.SkillEngine.CastSkillById(7);
 }

 private void EndPostionDragon(Actor _act)
 {
  _act.Health.CurrentHealth = 0f;
  RdGo();
 }

 /// <summary>
 /// Fills the next free slot: stats for id 4 with every skill at level 3 through SetDataHero,
 /// start-area bounds, input off, skill 6 locked, and the health bar for that slot. maxHeroesBattle
 /// advances last because every step uses it as the slot index.
 /// </summary>
 private void InstanceDragon(Vector3 pos)
 {
  OpenBgHero();
  _allheroes[maxHeroesBattle] = UnityEngine.Object.Instantiate(AllPlayer[4], pos, Quaternion.identity);
  Actor component = _allheroes[maxHeroesBattle].GetComponent<Actor>();
  component.PlayerInput.SetButtons(_joystick, _btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
  SetDataHero(_allheroes[maxHeroesBattle], 4, isCheck: true);
  GameManager.AllHeroes.Add(_allheroes[maxHeroesBattle]);
  CollectAllItems collectItems = _allheroes[maxHeroesBattle].GetComponent<CollectAllItems>();
  collectItems._UIGamePlay = GetComponent<UIGamePlayTest>();
  collectItems.percentGold = _DataHrGP.percentGold;
  _allheroes[maxHeroesBattle].GetComponent<Health>().Invincible = false;
  PathFinder pathFinder = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
  MovementEngine movementEngine = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
  PlayerInput playerInput = _allheroes[maxHeroesBattle].GetComponent<PlayerInput>();
  SetBoundStart(pathFinder);
  SetBoundStart(movementEngine);
  _allheroes[maxHeroesBattle].transform.SetParent(Land);
  playerInput.Active = false;
  if (_allheroes[maxHeroesBattle].GetComponent<SkillEngine>().GetSkillById(6) != null)
  {
   _allheroes[maxHeroesBattle].GetComponent<SkillEngine>().GetSkillById(6).IsLocked = true;
  }
  _healthBars[maxHeroesBattle].Initialize(component);
  maxHeroesBattle++;
 }

 private void OpenBgHero()
 {
  bgIconHero[maxHeroesBattle].SetActive(true);
  bgIconHero[maxHeroesBattle].GetComponent<BgHeroesGamePlay>().SetIconHeroesFollowId(4);
 }

 internal IEnumerator EndMove()
 {
  // Polls once per frame until the controlled hero's joystick is in use, then advances the
  // tutorial.
  Actor _ac = _PlayerMain.GetComponent<Actor>();
  while (!_ac.PlayerInput.IsUsingJoystick)
  {
   yield return null;
  }
  changeTutAttack();
  yield return 0;
 }

 private void changeTutAttack()
 {
  // Acts once: TutorialNoSave moves from 0 to 1, so later joystick use does nothing here.
  if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 0)
  {
   bgTutorial.SetActive(value: false);
   HandMove.GetComponent<UnityEngine.UI.Image>().DOFade(0f, 0.5f).SetEase(Ease.Linear)
    .OnComplete(TutorialAttack);
   GameManager.TutorialNoSave++;
  }
 }

 /// <summary>
 /// _tut always points at the newest text panel; older ones are no longer tracked here.
 /// </summary>
 private void Tuttext(int idtext, int idImage)
 {
  _tut = UnityEngine.Object.Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
  _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
  _tut.transform.SetParent(pointMid);
  _tut.transform.localScale = Vector3.one;
  _tut.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
 }

 public void TutorialKillBigBoss()
 {
  InstanceTwoCom();
 }

 /// <summary>
 /// Tutorial boss step: writes heroes 1 and 2 into the lineup and spawns them at x 5.5 in the slots
 /// after the current ones, with health bars 1 and 2; a second later Run walks everyone with
 /// MovePlayer(0).
 /// </summary>
 private void InstanceTwoCom()
 {
  NextWave = true;
  for (int i = 1; i < 3; i++)
  {
   GameManager.heroesBattle[i] = i;
   _allheroes[maxHeroesBattle] = UnityEngine.Object.Instantiate(AllPlayer[GameManager.heroesBattle[i]], new Vector3(5.5f, posY[maxHeroesBattle], 0f), Quaternion.identity);
   Actor component = _allheroes[maxHeroesBattle].GetComponent<Actor>();
   component.PlayerInput.SetButtons(_joystick, _btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
   SetDataHero(_allheroes[maxHeroesBattle], GameManager.heroesBattle[i], isCheck: false);
   GameManager.AllHeroes.Add(_allheroes[maxHeroesBattle]);
   CollectAllItems collectItems = _allheroes[maxHeroesBattle].GetComponent<CollectAllItems>();
   collectItems._UIGamePlay = GetComponent<UIGamePlayTest>();
   collectItems.percentGold = _DataHrGP.percentGold;
   _allheroes[maxHeroesBattle].GetComponent<Health>().Invincible = false;
   PathFinder pathFinder = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
   MovementEngine movementEngine = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
   PlayerInput playerInput = _allheroes[maxHeroesBattle].GetComponent<PlayerInput>();
   SetBoundStart(pathFinder);
   SetBoundStart(movementEngine);
   _allheroes[maxHeroesBattle].transform.SetParent(Land);
   playerInput.Active = false;
   if (_allheroes[maxHeroesBattle].GetComponent<SkillEngine>().GetSkillById(6) != null)
   {
    _allheroes[maxHeroesBattle].GetComponent<SkillEngine>().GetSkillById(6).IsLocked = true;
   }
   maxHeroesBattle++;
   _healthBars[i].Initialize(component);
  }
  SetIconHero();
  SetTextLevel();
  count = 2;
  isComplete = true;
  Invoke("Run", 1f);
 }

 private void Run()
 {
  MovePlayer(0);
 }

 /// <summary>
 /// Resumes after a talk: enemy AI back on, slot 0 gets player input, the other slots get AI, and
 /// all heroes may move again.
 /// </summary>
 public void ContinueBattleTut()
 {
  for (int i = 0; i < GameManager.AllEnemies.Count; i++)
  {
   if (GameManager.AllEnemies[i] != null)
   {
    Actor component = GameManager.AllEnemies[i].GetComponent<Actor>();
    if ((bool)component)
    {
     component.EnableAI = true;
    }
   }
  }
  for (int j = 0; j < _allheroes.Length; j++)
  {
   if (_allheroes[j] == null)
   {
    continue;
   }
   Actor heroActor = _allheroes[j].GetComponent<Actor>();
   if ((bool)heroActor)
   {
    if (j == 0)
    {
     heroActor.PlayerInput.Active = true;
    }
    else
    {
     heroActor.EnableAI = true;
    }
    heroActor.MovementEngine.BlockMovement = false;
   }
  }
 }

 /// <summary>
 /// Counterpart of ContinueBattleTut: shows talk 0, stops enemy AI and skills, and idles every
 /// hero, with slot 0 also losing player input.
 /// </summary>
 public void SpawnTalkingTut()
 {
  TuttextTalking(0, 1);
  for (int i = 0; i < GameManager.AllEnemies.Count; i++)
  {
   if (GameManager.AllEnemies[i] != null)
   {
    Actor component = GameManager.AllEnemies[i].GetComponent<Actor>();
    if ((bool)component)
    {
     component.EnableAI = false;
     component.SkillEngine.InterrupAllSkills();
     component.ChangeState<ActorIdleState>();
    }
   }
  }
  for (int j = 0; j < _allheroes.Length; j++)
  {
   if (_allheroes[j] == null)
   {
    continue;
   }
   Actor heroActor = _allheroes[j].GetComponent<Actor>();
   if ((bool)heroActor)
   {
    if (j == 0)
    {
     heroActor.PlayerInput.Active = false;
    }
    heroActor.EnableAI = false;
    heroActor.ChangeState<ActorIdleState>();
   }
  }
 }

 private void TuttextTalking(int idtext, int idImage)
 {
  // The handler reference is set on the loaded prefab itself, so every instance made from it
  // carries the reference; loading happens once per scene object.
  if (_tutTalkingPrefab == null)
  {
   _tutTalkingPrefab = Resources.Load<GameObject>("TutorialTalking");
   _tutTalkingPrefab.GetComponent<TutorialTalking>()._UIGamePlay = base.gameObject;
  }
  GameObject gameObject = UnityEngine.Object.Instantiate(_tutTalkingPrefab);
  gameObject.GetComponent<TutorialTalking>().SettextTalking(idtext, idImage);
  gameObject.transform.SetParent(pointMid);
  gameObject.transform.localScale = Vector3.one;
  gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
 }

 /// <summary>
 /// Wraps the attack button in a tutorial overlay sized like the button. The button is moved inside
 /// at index 1 and the new text panel is then put at index 1, which pushes the button to 2.
 /// BtnAttackComeBack returns the button.
 /// </summary>
 private void TutorialAttack()
 {
  if (_tutPrefab == null)
  {
   _tutPrefab = Resources.Load<GameObject>("Tutorial");
  }
  if (_tut != null)
  {
   _tut.GetComponent<TutorialText>().DestroyAll();
  }
  tu = UnityEngine.Object.Instantiate(_tutPrefab);
  tu.transform.SetParent(pointMid);
  tu.transform.localScale = Vector3.one;
  tu.transform.position = _setSkill._btnAttack.transform.position;
  tu.GetComponent<TutorialController>()._Object = base.gameObject;
  tu.GetComponent<TutorialController>().Image.GetComponent<RectTransform>().sizeDelta = _setSkill._btnAttack.GetComponent<RectTransform>().sizeDelta;
  _setSkill._btnAttack.transform.SetParent(tu.transform);
  _setSkill._btnAttack.transform.SetSiblingIndex(1);
  Tuttext(1, -1);
  _tut.transform.SetParent(tu.transform);
  _tut.transform.SetSiblingIndex(1);
 }

 /// <summary>
 /// Called by Lose while Tutorial is 0: resets the lineup to hero 0 alone at level 1, clears all
 /// six skill levels of heroes 0-2, advances Tutorial and starts the fade to the sword scene.
 /// </summary>
 public void TutorialSweatSay()
 {
  for (int i = 0; i < 3; i++)
  {
   if (i == 0)
   {
    GameManager.heroesBattle[i] = 0;
    GameManager.levelHero[i] = 1;
   }
   else
   {
    GameManager.levelHero[i] = 0;
    GameManager.heroesBattle[i] = -1;
   }
  }
  for (int j = 0; j < 3; j++)
  {
   HeroInfo heroByID = DataController.GetHeroByID(j);
   heroByID.lvlSk[0] = 0;
   heroByID.lvlSk[1] = 0;
   heroByID.lvlSk[2] = 0;
   heroByID.lvlSk[3] = 0;
   heroByID.lvlSk[4] = 0;
   heroByID.lvlSk[5] = 0;
  }
  GameManager.Tutorial++;
  InstanceBgBlackTut();
  FB.LogAppEvent("EndTutBoss");
 }

 private float alpha = 1f;

 /// <summary>
 /// Creates the black overlay at alpha 0 and starts FadeUp.
 /// </summary>
 private void InstanceBgBlackTut()
 {
  _bgTut = UnityEngine.Object.Instantiate(Resources.Load("BgTut")) as GameObject;
  _bgTut.transform.SetParent(pointMid);
  _bgTut.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
  alpha = 0f;
  FadeUp();
 }

 /// <summary>
 /// Adds 0.05 alpha every 0.1 s of scaled time, about 20 steps or 2 s to full black; FadeBg then
 /// swaps the scene and FadeDown lowers alpha at the same rate.
 /// </summary>
 private void FadeUp()
 {
  alpha += 0.05f;
  if (alpha < 1f)
  {
   _bgTut.GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, alpha);
   Invoke("FadeUp", 0.1f);
  }
  else
  {
   alpha = 1f;
   FadeBg();
   CancelInvoke("FadeUp");
  }
 }

 private void FadeDown()
 {
  alpha -= 0.05f;
  if (alpha > 0f)
  {
   _bgTut.GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, alpha);
   Invoke("FadeDown", 0.1f);
  }
  else
  {
   DestroyBGTUt();
   CancelInvoke("FadeDown");
  }
 }

 /// <summary>
 /// While the screen is black: destroys every listed enemy and every collider object within 15
 /// units of the origin, sets isStop to 2, spawns the sword at (0, -2), and points the camera and
 /// the pet at it.
 /// </summary>
 private void FadeBg()
 {
  for (int i = 0; i < GameManager.AllEnemies.Count; i++)
  {
   if (GameManager.AllEnemies[i] != null)
   {
    UnityEngine.Object.Destroy(GameManager.AllEnemies[i]);
   }
  }
  GameManager.AllEnemies.Clear();
  Collider2D[] colliders = Physics2D.OverlapCircleAll(Vector2.zero, 15f);
  for (int j = 0; j < colliders.Length; j++)
  {
   if (colliders[j] != null)
   {
    UnityEngine.Object.Destroy(colliders[j].gameObject);
   }
  }
  GameManager.isStop = 2;
  GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("PlayerGP/Sword"), new Vector3(0f, -2f, 0f), Quaternion.identity) as GameObject;
  _cam1.CameraTargets[0].TargetTransform = gameObject.transform;
  _Pet.transform.position = gameObject.transform.position + new Vector3(1f, 1f, 0f);
  FadeDown();
 }

 private void DestroyBGTUt()
 {
  if (_bgTut != null)
  {
   UnityEngine.Object.Destroy(_bgTut);
  }
  TuttextTalking(7, 0);
 }

 /// <summary>
 /// Shows the skill overlay now, and 1.5 s later moves the first skill button into it and shows the
 /// hand.
 /// </summary>
 public void TutorialSkillReady()
 {
  TutorialSkill();
  Invoke("AfterTutSkill", 1.5f);
 }

 private void AfterTutSkill()
 {
  // 2 is the state TutorialCastSkill waits for; the cooldown reset lets the button be pressed at
  // once.
  GameManager.TutorialNoSave = 2;
  _setSkill.ResetCoolDown();
  _setSkill._allBtnSkill[0].transform.SetParent(tu.transform);
  _setSkill._allBtnSkill[0].transform.SetSiblingIndex(2);
  _tut.GetComponent<TutorialText>().Condition.SetActive(value: true);
  tu.GetComponent<TutorialController>().ShowHand();
 }

 /// <summary>
 /// Builds the overlay on skill button 0 with its hand and image hidden and text 19 with its
 /// condition hidden; AfterTutSkill reveals them.
 /// </summary>
 public void TutorialSkill()
 {
  tu = UnityEngine.Object.Instantiate(Resources.Load("Tutorial")) as GameObject;
  tu.transform.SetParent(pointMid);
  tu.transform.localScale = Vector3.one;
  tu.transform.position = _setSkill._allBtnSkill[0].transform.position;
  tu.GetComponent<TutorialController>()._Object = base.gameObject;
  tu.GetComponent<TutorialController>().HideHand();
  tu.GetComponent<TutorialController>().Image.gameObject.SetActive(value: false);
  Tuttext(19, -1);
  _tut.GetComponent<TutorialText>().Condition.SetActive(value: false);
  _tut.transform.SetParent(tu.transform);
  _tut.transform.SetSiblingIndex(1);
 }

 public void BtnAttackComeBack()
 {
  _setSkill._btnAttack.transform.SetParent(LowerRight);
 }

 public void BtnSkillComback()
 {
  if (_tut != null)
  {
   _tut.GetComponent<TutorialText>().DestroyAll();
  }
  _setSkill._allBtnSkill[0].transform.SetParent(LowerRight);
 }

 /// <summary>
 /// Ends the skill tutorial on the first cast while TutorialNoSave is 2: setting it to 10 makes
 /// this run once, then the button returns and the overlay is removed.
 /// </summary>
 private void TutorialCastSkill()
 {
  if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 2)
  {
   GameManager.TutorialNoSave = 10;
   BtnSkillComback();
   if (tu != null)
   {
    UnityEngine.Object.Destroy(tu);
   }
  }
 }

 /// <summary>
 /// Rolls every 40 s for a black ghost and every 60 s for a white one. Range(0, 100) gives 0-99, so
 /// the black roll passes each time and the white one 40 times in 100.
 /// </summary>
 private void InstanceGhost()
 {
  timeGhostBlack += Time.deltaTime;
  timeGhostWhite += Time.deltaTime;
  if (timeGhostBlack > 40f)
  {
   timeGhostBlack = 0f;
   int chanceBlack = UnityEngine.Random.Range(0, 100);
   if (chanceBlack < 100)
   {
    _SpawnEnemy.InstanceGhostBlack();
   }
  }
  if (timeGhostWhite > 60f)
  {
   timeGhostWhite = 0f;
   int chanceWhite = UnityEngine.Random.Range(0, 100);
   if (chanceWhite < 40)
   {
    _SpawnEnemy.InstanceGhostWhite();
   }
  }
 }

 /// <summary>
 /// Spawns each non-empty lineup entry into the next slot at x -5.5. The slot (maxHeroesBattle) and
 /// the health bar and skill actor index (i) differ after an empty entry: lineup {3, -1, 1} puts
 /// hero 1 in slot 1 but on health bar 2.
 /// </summary>
 private void InstancePlayerNormal()
 {
  for (int i = 0; i < GameManager.heroesBattle.Length; i++)
  {
   if (GameManager.heroesBattle[i] != -1)
   {
    GameObject gameObject = PoolFactory.Spawn(AllPlayer[GameManager.heroesBattle[i]], new Vector3(-5.5f, posY[maxHeroesBattle], 0f), Quaternion.identity);
    _allheroes[maxHeroesBattle] = gameObject;
    Actor component = gameObject.GetComponent<Actor>();
    component.PlayerInput.SetButtons(_joystick, _btnDash, _setSkill._btnAttack, _setSkill._allBtnSkill[0], _setSkill._allBtnSkill[1], _setSkill._allBtnSkill[2]);
    SetDataHero(gameObject, GameManager.heroesBattle[i], isCheck: false);
    GameManager.AllHeroes.Add(gameObject);
    CollectAllItems collectItems = gameObject.GetComponent<CollectAllItems>();
    collectItems._UIGamePlay = this;
    collectItems.percentGold = _DataHrGP.percentGold;
    component.Health.Invincible = false;
    // SetDataHero has just loaded this hero into _DataHrGP, so idRedItem is this hero's item.
    ItemManager.Instance.AddItem(component, _DataHrGP.idRedItem);
    PathFinder pathFinder = _allheroes[maxHeroesBattle].GetComponent<PathFinder>();
    MovementEngine movementEngine = _allheroes[maxHeroesBattle].GetComponent<MovementEngine>();
    SetBoundStart(pathFinder);
    SetBoundStart(movementEngine);
    _allheroes[maxHeroesBattle].transform.SetParent(Land);
    // The first hero spawned is the controlled one, with the main status and the camera on it; the
    // others get no input and skill 6 locked.
    if (maxHeroesBattle == 0)
    {
     _PlayerMain = _allheroes[0];
     component.PlayerInput.Active = true;
     SetEffMainHero();
     _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
    }
    else
    {
     component.PlayerInput.Active = false;
     SkillEngine skillEngine = component.SkillEngine;
     if ((bool)skillEngine && skillEngine.GetSkillById(6) != null)
     {
      skillEngine.GetSkillById(6).IsLocked = true;
     }
    }
    maxHeroesBattle++;
    _healthBars[i].Initialize(component);
    _setSkill._actors[i] = component;
   }
  }
  _setSkill.InitPlayerMain(_PlayerMain);
 }

 private void SetEffMainHero()
 {
  if (_PlayerMain != null)
  {
   _PlayerMain.GetComponent<Actor>().StatusEngine.AddStatus(base.gameObject, base.gameObject.GetInstanceID(), _prefab.StatusMainHero);
  }
 }

 /// <summary>
 /// Start area bounds: x from -5.5 to 5.5, y from -4.4 to 1.4; SetBound shifts x by 9.2 per later
 /// area.
 /// </summary>
 private void SetBoundStart(BaseMovementEngine _move)
 {
  _move.MovementBound.XHigh = 5.5f;
  _move.MovementBound.XLow = -5.5f;
  _move.MovementBound.YHigh = 1.4f;
  _move.MovementBound.YLow = -4.4f;
 }

 /// <summary>
 /// Loads hero idHr into _DataHrGP and writes its stats as base attributes. Percent stats are
 /// stored whole and divided by 100: crit 25 becomes 0.25.
 /// </summary>
 private void SetDataHero(GameObject ObjHero, int idHr, bool isCheck)
 {
  _DataHrGP.SetDataInfo(idHr);
  AttributeGroup component = ObjHero.GetComponent<AttributeGroup>();
  component.SetBaseValue("hp", _DataHrGP._StatHr.hp);
  component.SetBaseValue("attack", _DataHrGP._StatHr.attack);
  component.SetBaseValue("crit", _DataHrGP._StatHr.crit / 100f);
  component.SetBaseValue("speed", _DataHrGP.speedTrust);
  component.SetBaseValue("attack speed", _DataHrGP._StatHr.atkSpeed);
  component.SetBaseValue("armor", _DataHrGP._StatHr.armor);
  component.SetBaseValue("evasion", _DataHrGP._StatHr.dodge / 100f);
  component.SetBaseValue("antimagic", _DataHrGP._StatHr.antiMagic / 100f);
  component.SetBaseValue("cd mod", _DataHrGP._StatHr.timecd / 100f);
  component.SetBaseValue("add_speed", _DataHrGP.speed);
  component.SetBaseValue("backstab mul", _DataHrGP.percentAtkAfter / 100f);
  component.SetBaseValue("life steal", _DataHrGP.percentLifeSteal / 100f);
  component.SetBaseValue("dmg receive mul", _DataHrGP.percentReceive / 100f);
  component.SetBaseValue("crit mul", _DataHrGP.critDamage / 100f);
  component.SetBaseValue("hurt chance", _DataHrGP.percentHurt / 100f);
  component.SetBaseValue("boss dmg receive mul", _DataHrGP.percentReduceBossDmg / 100f);
  component.SetBaseValue("crit dmg receive mul", _DataHrGP.percentReduceCritDmg / 100f);
  component.SetBaseValue("melee dmg receive mul", _DataHrGP.percentReduceMeleeDmg / 100f);
  component.SetBaseValue("range dmg receive mul", _DataHrGP.percentReduceRangeDmg / 100f);
  if (crrStage >= 0)
  {
   ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(_DataHrGP.idChangeSkin);
  }
  else
  {
   ObjHero.transform.GetChild(0).GetComponent<EquipmentController>().Apply(3);
  }
  // For six skills, isCheck sets each to level 3. Otherwise lvlSk is 1-based with 0 meaning not
  // learned, so lvlSk 2 gives SetLevel(id, 1) and 0 locks the skill.
  for (int skillId = 0; skillId < 6; skillId++)
  {
   if (isCheck)
   {
    ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(skillId, 3);
    continue;
   }
   if (_DataHrGP._InfoHr.lvlSk[skillId] > 0)
   {
    ObjHero.GetComponent<BaseLevelUpgrader>().SetLevel(skillId, _DataHrGP._InfoHr.lvlSk[skillId] - 1);
    continue;
   }
   SkillEngine skillEngine = ObjHero.GetComponent<SkillEngine>();
   if (skillEngine != null && skillEngine.GetSkillById(skillId) != null)
   {
    skillEngine.GetSkillById(skillId).IsLocked = true;
   }
  }
 }

 /// <summary>
 /// Registers each spawned hero with TalentManager, then adds each listed (set, talent) pair only
 /// if its Fake level is above 0.
 /// </summary>
 private void SetTalent()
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
  AddTalent(1, 10);
  AddTalent(2, 4);
  AddTalent(2, 5);
  AddTalent(2, 6);
  AddTalent(2, 10);
 }

 /// <summary>
 /// Set ids 0, 1 and 2 read the Atk, Def and Support Fake arrays; other ids add nothing.
 /// </summary>
 private void AddTalent(int setId, int talentId)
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

 /// <summary>
 /// Loads the background named after the stage, or 0 for the tutorial; its Land becomes the parent
 /// of the heroes.
 /// </summary>
 public void InstanceBg()
 {
  GameObject gameObject;
  if (crrStage >= 0)
  {
   string path = "BgGP/" + crrStage;
   gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path), pointBG.position, Quaternion.identity);
  }
  else
  {
   string path2 = "BgGP/" + 0;
   gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path2), pointBG.position, Quaternion.identity);
  }
  gameObject.transform.SetParent(pointBG);
  gameObject.transform.localScale = Vector3.one;
  BackgroundGP component = gameObject.GetComponent<BackgroundGP>();
  Land = component._Land;
  Middle = component._Middle;
  After = component._After;
  _listObstacle = new List<Actor>();
  if (component._Obstacle != null)
  {
   component._Obstacle.transform.SetParent(pointObstacle);
   // Obstacles move under pointObstacle, their Blockable parts are registered with GridManager
   // before InitializeObstacles, and obstacle actors are kept for area bounds.
   foreach (Transform item in component._Obstacle.transform)
   {
    Blockable blockable = item.GetComponentInChildren<Blockable>();
    AutoSortingLayer sortingLayer = item.GetComponentInChildren<AutoSortingLayer>();
    if (blockable != null)
    {
     GridManager.Instance.AddObstacle(blockable);
     sortingLayer.Refresh();
    }
    if (item.GetComponentInChildren<Actor>() != null)
    {
     _listObstacle.Add(item.GetComponentInChildren<Actor>());
    }
   }
  }
  GridManager.Instance.InitializeObstacles();
  CheckBoundListObstacle();
 }

 /// <summary>
 /// Confines each obstacle actor to the current area: for countWave 1, x from 3.7 to 14.7, with y
 /// as in the start area.
 /// </summary>
 private void CheckBoundListObstacle()
 {
  for (int i = 0; i < _listObstacle.Count; i++)
  {
   if (_listObstacle != null)
   {
    _listObstacle[i].MovementEngine.MovementBound.XHigh = 5.5f + _SpawnEnemy.countWave * 9.2f;
    _listObstacle[i].MovementEngine.MovementBound.XLow = -5.5f + _SpawnEnemy.countWave * 9.2f;
    _listObstacle[i].MovementEngine.MovementBound.YHigh = 1.4f;
    _listObstacle[i].MovementEngine.MovementBound.YLow = -4.4f;
   }
  }
 }

 private void InstancePet()
 {
  // The pet follows _PlayerMain, so a controlled hero must exist by now; the pet starts 1 unit
  // left of it.
  _Pet = UnityEngine.Object.Instantiate(Resources.Load("Pet"), _PlayerMain.transform.position - new Vector3(1f, 0f, 0f), Quaternion.identity) as GameObject;
  _Pet.GetComponent<PetController>().Player = _PlayerMain;
  _Pet.GetComponent<PetController>()._UIGamePlay = base.gameObject;
 }

 /// <summary>
 /// Called once per RunStart arrival. When count runs out, the controlled hero gets input unless
 /// auto mode is on and living heroes are unlocked. Ready-go then starts, except on Tutorial 5, and
 /// except that with _saveSupportStartGame 1 the dragon talk plays first and the value moves to 2.
 /// </summary>
 public void CompleteStart()
 {
  count--;
  if (count <= 0)
  {
   for (int i = 0; i < maxHeroesBattle; i++)
   {
    if (_allheroes[i] != null)
    {
     _actor = _allheroes[i].GetComponent<Actor>();
     if (_allheroes[i] == _PlayerMain && !GameManager.isAuto)
     {
      _actor.PlayerInput.Active = true;
     }
     if (!_actor.Die)
     {
      _actor.PlayerInput.Lock = false;
     }
    }
   }
   if (GameManager.Tutorial != 5)
   {
    if (GameManager._saveSupportStartGame == 1)
    {
     TutorialTalkDragonAfter();
     GameManager._saveSupportStartGame = 2;
    }
    else
    {
     RdGo();
    }
   }
  }
 }

 /// <summary>
 /// Starts the ready-go animation and tells the spawner; EndReadyGo clears isReadyGo 2 s later.
 /// </summary>
 public void RdGo()
 {
  StartCoroutine(EndReadyGo());
  _RunReadyGo.StartRunReadyGo();
  _SpawnEnemy.RunReadyGo();
 }

 private IEnumerator EndReadyGo()
 {
  yield return new WaitForSeconds(2f);
  if (crrStage >= 0)
  {
   ImageAutoMode.gameObject.SetActive(value: true);
  }
  isReadyGo = false;
 }

 /// <summary>
 /// Counts the living heroes into count and walks each one: the first to x 0 (posX[0] + 1), the
 /// others to x -1, in lanes by order.
 /// </summary>
 public void MovePlayerStart()
 {
  count = 0;
  for (int i = 0; i < maxHeroesBattle; i++)
  {
   if (_allheroes[i] != null)
   {
    Actor _ac = _allheroes[i].GetComponent<Actor>();
    if (!_ac.Die)
    {
     // State changes and input stay locked during the walk; RunStart releases the state lock and
     // CompleteStart the input lock.
     _ac.LockStateTransitions = true;
     _ac.PlayerInput.Lock = true;
     _ac.PlayerInput.Active = false;
     _ac.MovementEngine.BlockMovement = false;
     _ac.AnimationEngine.ChangeAnimation("run", loop: true);
     if (count == 0)
     {
      StartCoroutine(RunStart(_ac, new Vector3(posX[0] + 1f, posY[count])));
     }
     else
     {
      StartCoroutine(RunStart(_ac, new Vector3(posX[0], posY[count])));
     }
     count++;
    }
   }
  }
 }

 /// <summary>
 /// Moves only in frames where the run animation is confirmed, until Compare with tolerance 0.0001
 /// reports the target reached; then it idles the actor and reports to CompleteStart.
 /// </summary>
 private IEnumerator RunStart(Actor _ac, Vector3 _pos)
 {
  while (true)
  {
   if (_ac.AnimationEngine.EnsureSetAnimation("run", true))
   {
    _ac.MovementEngine.MoveTo(_pos, _ac.MovementEngine.Speed * 1.2f);
    if (ExtensionVector3.Compare(_pos, _ac.MovementEngine.CachedTransform.position, 0.0001))
    {
     break;
    }
   }
   yield return null;
  }
  _ac.LockStateTransitions = false;
  _ac.ChangeState<ActorIdleState>();
  CompleteStart();
 }

 /// <summary>
 /// Mission callbacks record per-slot completion and progress for the result screens.
 /// </summary>
 private void OnMissionCompleted(int idMission, int idPos, int cnt)
 {
  isFinishMission[idPos] = 1;
  progressMissionGP[idPos] = cnt;
 }

 private void OnMissionFailed(int idMission, int idPos, int cnt)
 {
  isFinishMission[idPos] = 0;
  progressMissionGP[idPos] = cnt;
 }

 private void OnCastSkill(Actor _act, BaseSkill _baseSkill)
 {
  // Counts only casts by the first lineup hero id on team 0, which can differ from the current
  // _PlayerMain. Skills 0-2 count as skill use (mission 1007) and may end the skill tutorial;
  // skill 6 reports NeverBlink with 0.
  if (_act != null && _act.TeamId == 0 && _act.Id == GameManager.heroesBattle[0])
  {
   if (_baseSkill.Id < 3 && _baseSkill.Id > -1)
   {
    EventManager.TriggerEvent("UseSkill", null, null);
    EventManager.TriggerEvent("MissionSystem", 1007, 1);
    TutorialCastSkill();
   }
   else if (_baseSkill.Id == 6)
   {
    EventManager.TriggerEvent("NeverBlink", 0, null);
   }
  }
 }

 /// <summary>
 /// "crit" must arrive before the matching "damresult", since the flag only styles the next enemy
 /// damage number.
 /// </summary>
 private void OnCrit(Actor _attacker, Actor _def)
 {
  if (_def != null && _attacker != null)
  {
   isCrit = true;
  }
 }

 /// <summary>
 /// Shows an evade text over the defender and a miss text over the attacker, each jittered and
 /// floating 0.8 up over 0.5 s.
 /// </summary>
 private void OnEvade(Actor _attacker, Actor _def)
 {
  if (_def != null && _attacker != null)
  {
   GameObject evadeText = PoolFactory.Spawn(_prefab.textEvade, _def.CachedTransform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.5f, 0.8f), 0f), Quaternion.identity);
   evadeText.transform.DOMoveY(evadeText.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
   GameObject missText = PoolFactory.Spawn(_prefab.textMiss, _attacker.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.5f, 0.8f), 0f), Quaternion.identity);
   missText.transform.DOMoveY(missText.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
  }
 }

 /// <summary>
 /// Hits of 1 or less and hits on invincible actors show nothing. Team 0 damage uses the player
 /// style; other teams use the crit style once per crit flag.
 /// </summary>
 private void OnGetHit(Actor _attacker, Actor _def, float dmg, int idSkill)
 {
  if (_def != null && !(dmg <= 1f) && !_def.Health.Invincible)
  {
   if (_def.TeamId == 0)
   {
    InstanceText(_def.transform, _prefab.textDmgPlayerFly, dmg);
    // Hits on the first lineup hero by actor id 26 report a mission event picked by skill id 0, 1
    // or 2.
    if (_def.Id == GameManager.heroesBattle[0] && _attacker != null && _attacker.Id == 26)
    {
     if (idSkill == 0)
     {
      EventManager.TriggerEvent("Cheese", null, null);
     }
     else if (idSkill == 1)
     {
      EventManager.TriggerEvent("NoHitDonus", 0, null);
     }
     else if (idSkill == 2)
     {
      EventManager.TriggerEvent("NoHitExplode", 0, null);
     }
    }
    // During tutorial steps 1-7, a hero hit below 40 percent of max health gets 1000 back: with
    // max 2000, below 800.
    if (GameManager.Tutorial < 8 && GameManager.Tutorial > 0 && _def.Health.CurrentHealth < _def.Health.MaxHealth * 2f / 5f)
    {
     BuffHP(_def, 1000, false);
    }
   }
   else if (isCrit)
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

 /// <summary>
 /// Only the controlled hero's attacks shake the camera, with preset 1: hero id 0 on skills 2 and
 /// 4, hero id 2 on skill 0.
 /// </summary>
 private void TryAttack(Actor _attacker, int idSkill)
 {
  if (_attacker == null || _PlayerMain == null || _attacker.TeamId != 0 || _attacker.Id != _PlayerMain.GetComponent<Actor>().Id)
  {
   return;
  }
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

 /// <summary>
 /// Sets each slot's bar to exp over the cap of its level, the cap table being indexed by level -
 /// 1; level 0 or 35 and above shows full.
 /// </summary>
 private void SetClipExp()
 {
  for (int i = 0; i < _allheroes.Length; i++)
  {
   if (_allheroes[i] != null)
   {
    var component = _allheroes[i].GetComponent<Actor>();
    if (GameManager.levelHero[component.Id] < 35 && GameManager.levelHero[component.Id] > 0)
    {
     clipExpHero[i].fillAmount = GameManager.expHero[component.Id] / GameManager.maxExpLevelHero[GameManager.levelHero[component.Id] - 1];
    }
    else
    {
     clipExpHero[i].fillAmount = 1f;
    }
   }
  }
 }

 /// <summary>
 /// Label i follows lineup entry i, not slot i; an empty entry shows "1".
 /// </summary>
 private void SetTextLevel()
 {
  for (int i = 0; i < TextLevelHero.Length; i++)
  {
   if (GameManager.heroesBattle[i] != -1)
   {
    TextLevelHero[i].text = GameManager.levelHero[GameManager.heroesBattle[i]].ToString();
   }
   else
   {
    TextLevelHero[i].text = "1";
   }
  }
 }

 private void SetTextMapAndStage()
 {
  string[] mapNames = new string[5]
  {
   "Lightka Kingdom",
   "Fronticer Forest",
   "Ennutrop Swamp",
   "Frozen Moutain",
   "Mahara Desert"
  };
  // Twelve stages per map, with the stage shown one-based: crrStage 13 shows "Fronticer Forest"
  // and "Stage 14".
  int mapIndex = crrStage / 12;
  TextNameMap.text = mapNames[mapIndex];
  TextStage.text = "Stage " + (crrStage + 1);
  bgInfoStage.DOLocalMoveX(-150f, 1f).SetEase(Ease.Linear);
  TextMissionGamePlay component = _MissionGP.GetComponent<TextMissionGamePlay>();
  component.SetNameMission(crrStage);
  component.SetTextChallenge(crrStage, true);
 }

 /// <summary>
 /// Value 1 applies challenge column 0; value 2 applies column 1 and then column 0; other values
 /// apply none.
 /// </summary>
 private void SetChallenge()
 {
  if (GameManager.key_EasyHardHelll == 1)
  {
   Challenge(0);
  }
  else if (GameManager.key_EasyHardHelll == 2)
  {
   Challenge(1);
   Challenge(0);
  }
 }

 /// <summary>
 /// Maps the stage's challenge id in this column to a flag or a DesChallenge type, passing the
 /// stage's condition value as the percent; ids outside 0-15 do nothing.
 /// </summary>
 private void Challenge(int HardHell)
 {
  switch (GameManager.idChallenge[crrStage][HardHell])
  {
  case 0:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 0);
   break;
  case 1:
   isNotGhost = true;
   break;
  case 2:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 1);
   break;
  case 3:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 2);
   break;
  case 4:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 3);
   break;
  case 5:
   isChallengeCDSkill = true;
   break;
  case 6:
   NotRecoverHpWave = true;
   break;
  case 7:
   isDesHpPerWave = true;
   break;
  case 8:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 4);
   break;
  case 9:
   SetValueSkillTreeFake(isChallenge: true);
   break;
  case 10:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 5);
   break;
  case 11:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 6);
   break;
  case 12:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 7);
   break;
  case 13:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 8);
   break;
  case 14:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 9);
   break;
  case 15:
   DesChallenge(GameManager.conditionChallenge[crrStage][HardHell], 10);
   break;
  }
 }

 /// <summary>
 /// Type 5 sets percentHurt to 100 whatever percentDes is, and type 7 sets only its flag.
 /// </summary>
 public void DesChallenge(int percentDes, int type)
 {
  switch (type)
  {
  case 0:
   isChallengeHp = true;
   percentDesHp = percentDes;
   break;
  case 1:
   isChallengeAtkSpd = true;
   percentDesAtkSpd = percentDes;
   break;
  case 2:
   isChallengeAtk = true;
   percentDesAtk = percentDes;
   break;
  case 3:
   isChallengeSpd = true;
   percentDesSpd = percentDes;
   break;
  case 4:
   // The heroes are not there yet: Start silences them once they have spawned.
   isChallengeSilent = true;
   percentDesSilent = percentDes;
   break;
  case 5:
   percentHurt = 100;
   break;
  case 6:
   isChallengeItem = true;
   percentDesItem = percentDes;
   break;
  case 7:
   isChallengeSkillPassive = true;
   break;
  case 8:
   isChallengeCrit = true;
   percentDesCrit = percentDes;
   break;
  case 9:
   isChallengeArmor = true;
   percentDesArmor = percentDes;
   break;
  case 10:
   isChallengeDodge = true;
   percentDesDodge = percentDes;
   break;
  }
 }

 /// <summary>
 /// false copies the real talent levels into the Fake arrays, true zeroes them; loop lengths come
 /// from the real arrays.
 /// </summary>
 private void SetValueSkillTreeFake(bool isChallenge)
 {
  if (!isChallenge)
  {
   for (int i = 0; i < GameManager.levelTalentAtk.Length; i++)
   {
    GameManager.levelTalentAtkFake[i] = GameManager.levelTalentAtk[i];
   }
   for (int j = 0; j < GameManager.levelTalentDef.Length; j++)
   {
    GameManager.levelTalentDefFake[j] = GameManager.levelTalentDef[j];
   }
   for (int k = 0; k < GameManager.levelTalentSupport.Length; k++)
   {
    GameManager.levelTalentSupportFake[k] = GameManager.levelTalentSupport[k];
   }
   return;
  }
  for (int l = 0; l < GameManager.levelTalentAtk.Length; l++)
  {
   GameManager.levelTalentAtkFake[l] = 0;
  }
  for (int m = 0; m < GameManager.levelTalentDef.Length; m++)
  {
   GameManager.levelTalentDefFake[m] = 0;
  }
  for (int n = 0; n < GameManager.levelTalentSupport.Length; n++)
  {
   GameManager.levelTalentSupportFake[n] = 0;
  }
 }

 /// <summary>
 /// Adds the silence status, sourced from this object, to each living hero.
 /// </summary>
 private void Silent(float _time)
 {
  for (int i = 0; i < maxHeroesBattle; i++)
  {
   if (_allheroes[i] != null)
   {
    Actor component = _allheroes[i].GetComponent<Actor>();
    if (!component.Die)
    {
     component.StatusEngine.AddStatus(base.gameObject, base.gameObject.GetInstanceID(), _prefab.StatusSilent);
    }
   }
  }
 }

 /// <summary>
 /// Shows the prompt, stops horizontal camera follow and schedules the move in 4 s, unless the
 /// player walks ahead first.
 /// </summary>
 public void StopPlayerCom()
 {
  ShowLetGo();
  _cam1.GetComponent<ProCamera2D>().FollowHorizontal = false;
  Invoke("WaitNextWave", 4f);
 }

 private void WaitNextWave()
 {
  // NextWave keeps EndWaitNextWave from starting the move a second time.
  NextWave = true;
  MovePlayer(_SpawnEnemy.countWave);
 }

 public void EndWaitNextWave()
 {
  if (!NextWave)
  {
   CancelInvoke("WaitNextWave");
   WaitNextWave();
  }
 }

 private void ShowLetGo()
 {
  GameManager.NextWave = true;
  ImageAutoMode.gameObject.SetActive(value: false);
  LetGo.SetActive(value: true);
 }

 private void HideLetGo()
 {
  if (crrStage >= 0)
  {
   ImageAutoMode.gameObject.SetActive(value: true);
  }
  LetGo.SetActive(value: false);
 }

 /// <summary>
 /// Opens one more area: the right camera boundary moves 9.2, and the room width tweens up by 9.2
 /// over 3.5 s. CompleteRunBG then counts as one more arrival for InstanceWave. The tutorial skips
 /// the tween.
 /// </summary>
 private void AfterMove()
 {
  isComplete = false;
  if (crrStage >= 0)
  {
   _cam1.GetComponent<ProCamera2DNumericBoundaries>().RightBoundary += 9.2f;
   _cam1.GetComponent<ProCamera2D>().FollowHorizontal = true;
   DOTween.To(() => SizeCamera, delegate(float x)
   {
    SizeCamera = x;
   }, _camRooms.Rooms[0].Dimensions.x + 9.2f, 3.5f).SetEase(Ease.Linear).OnComplete(CompleteRunBG);
   return;
  }
  _cam1.GetComponent<ProCamera2D>().FollowHorizontal = true;
  CompleteRunBG();
 }

 /// <summary>
 /// Tween target: writing it also sets the width of camera room 0.
 /// </summary>
 public float SizeCamera
 {
  get
  {
   return _posx;
  }
  set
  {
   _posx = value;
   _camRooms.Rooms[0].Dimensions.x = _posx;
  }
 }

 private void CompleteRunBG()
 {
  isComplete = true;
  InstanceWave();
 }

 /// <summary>
 /// Called by each hero arrival and once by CompleteRunBG, so with three walking heroes count goes
 /// 3, 2, 1, 0, -1 over four calls. Spawning also needs isComplete, which only CompleteRunBG sets.
 /// </summary>
 public void InstanceWave()
 {
  count--;
  if (count <= -1 && isComplete)
  {
   GameManager.NextWave = false;
   NextWave = false;
   for (int i = 0; i < maxHeroesBattle; i++)
   {
    if (_allheroes[i] != null)
    {
     _actor = _allheroes[i].GetComponent<Actor>();
     if (_allheroes[i] == _PlayerMain && !GameManager.isAuto)
     {
      _actor.PlayerInput.Active = true;
     }
     if (!_actor.Die)
     {
      _actor.PlayerInput.Lock = false;
     }
    }
   }
   // After spawning, the obstacle bounds follow the new countWave and the camera's left boundary
   // moves 9.2 right.
   if (crrStage >= 0)
   {
    HideLetGo();
    _SpawnEnemy.InstanceEnemy();
    CheckBoundListObstacle();
    _cam1.GetComponent<ProCamera2DNumericBoundaries>().LeftBoundary += 9.2f;
   }
   else
   {
    _SpawnEnemy.InstanceBossTut();
   }
  }
 }

 private void ChangeViewCameraShake(int _countWave)
 {
  _cam1.GetComponent<ProCamera2DShake>().SetValuePosCam(new Vector3(9.2f * _countWave, 0f));
 }

 /// <summary>
 /// Walks living heroes to area countWave, cancelling looting, skills and state and locking input.
 /// On stages their bounds shift 9.2 right, with the path finder bound off during the run. For area
 /// 1 the first hero goes to x 10 and the rest to x 9.
 /// </summary>
 public void MovePlayer(int countWave)
 {
  count = 0;
  for (int i = 0; i < maxHeroesBattle; i++)
  {
   if (_allheroes[i] != null)
   {
    _actor = _allheroes[i].GetComponent<Actor>();
    if (_actor.Die)
    {
     continue;
    }
    var advanced = _actor.GetState<ActorLootState>();
    advanced.IsLooting = false;

    _actor.ChangeToEmptyState();
    _actor.SkillEngine.InterrupAllSkills();
    _actor.LockStateTransitions = true;
    _actor.PlayerInput.Lock = true;
    _actor.PlayerInput.Active = false;
    _actor.MovementEngine.BlockMovement = false;
    PathFinder pathFinder = _actor.GetComponent<PathFinder>();
    MovementEngine movementEngine = _actor.GetComponent<MovementEngine>();
    if (crrStage >= 0)
    {
     SetBound(pathFinder);
     SetBound(movementEngine);
    }
    pathFinder.UsingMovementBound = false;
    _actor.AnimationEngine.ChangeAnimation("run", loop: true);
    if (count == 0)
    {
     StartCoroutine(RunNextWave(_actor, new Vector3(posX[countWave] + 1f, posY[count])));
    }
    else
    {
     StartCoroutine(RunNextWave(_actor, new Vector3(posX[countWave], posY[count])));
    }
    count++;
   }
  }
  // AfterMove must come after count is set, since the tutorial path reaches CompleteRunBG at once
  // and decrements it.
  AfterMove();
  if (crrStage >= 0)
  {
   // The wave heal only applies on stages; BuffHpAllHero computes the amount.
   BuffHpAllHero(0, 0, isNextWave: true);
  }
 }

 private void SetBound(BaseMovementEngine _move)
 {
  _move.MovementBound.XHigh += 9.2f;
  _move.MovementBound.XLow += 9.2f;
 }

 /// <summary>
 /// Same walk as RunStart; on arrival the bound applies again, the hero faces right and
 /// InstanceWave is told.
 /// </summary>
 private IEnumerator RunNextWave(Actor _ac, Vector3 _pos)
 {
  while (true)
  {
   if (_ac.AnimationEngine.EnsureSetAnimation("run", true))
   {
    _ac.MovementEngine.MoveTo(_pos, _ac.MovementEngine.Speed * 1.2f);
    if (ExtensionVector3.Compare(_pos, _ac.MovementEngine.CachedTransform.position, 0.0001))
    {
     break;
    }
   }
   yield return null;
  }
  _ac.MovementEngine.UsingMovementBound = true;
  _ac.LockStateTransitions = false;
  _ac.ChangeState<ActorIdleState>();
  _ac.MovementEngine.SyncGraphicDirection(Vector3.right);
  InstanceWave();
 }

 public void DeathEatExp(int idHr)
 {
  // -1 means no hero to credit. Exp is the spawner's monster level times 1.5, truncated: level 7
  // gives 10.
  if (idHr != -1)
  {
   SetExpAllHeroes(idHr, (int)(_SpawnEnemy.Monsterlevel * 1.5f));
  }
 }

 /// <summary>
 /// The killer gets 70 percent, with integer division done first; the rest is split among the other
 /// living heroes. expEnemy 15 gives the killer 10, and with three alive each other hero 5 / 2 = 2.
 /// A lone living hero gets all 15.
 /// </summary>
 public void SetExpAllHeroes(int _idHr, int expEnemy)
 {
  int aliveCount = 0;
  for (int i = 0; i < maxHeroesBattle; i++)
  {
   if (_allheroes[i] != null && !_allheroes[i].GetComponent<Actor>().Die)
   {
    aliveCount++;
   }
  }
  int killerExp = Mathf.RoundToInt(expEnemy * 7 / 10);
  int exp = expEnemy - killerExp;
  for (int j = 0; j < maxHeroesBattle; j++)
  {
   if (_allheroes[j] != null)
   {
    Actor component = _allheroes[j].GetComponent<Actor>();
    if (!component.Die)
    {
     if (aliveCount == 1)
     {
      SetExpKillEnemy(component, expEnemy, j);
     }
     else if (component.Id == _idHr)
     {
      SetExpKillEnemy(component, killerExp, j);
     }
     else
     {
      SetExpKillEnemy(component, exp / (aliveCount - 1), j);
     }
    }
   }
  }
 }

 /// <summary>
 /// No exp at level 35 or above; below it at least 1 is granted, and id 4 gets none once
 /// _saveSupportStartGame is 2 or more. The bar animates from the old total before the stored exp
 /// changes, and CheckLevel runs when the animation ends.
 /// </summary>
 private void SetExpKillEnemy(Actor _ac, int exp, int idPos)
 {
  if (GameManager.levelHero[_ac.Id] < 35)
  {
   if (exp < 1)
   {
    exp = 1;
   }
   if (GameManager._saveSupportStartGame >= 2 && _ac.Id == 4)
   {
    return;
   }
   SetClipDotween(clipExpHero[idPos], GameManager.expHero[_ac.Id], GameManager.expHero[_ac.Id] + exp, _ac);
   GameManager.expHero[_ac.Id] += exp;
  }
 }

 /// <summary>
 /// Fill is exp over the cap of the current level, with Max keeping level 0 off index -1.
 /// </summary>
 private void SetClipDotween(UnityEngine.UI.Image clip, float start, float end, Actor _ac)
 {
  DOTween.To(delegate(float value)
  {
   clip.fillAmount = value / GameManager.maxExpLevelHero[Mathf.Max(GameManager.levelHero[_ac.Id] - 1, 0)];
  }, start, end, 0.3f).SetEase(Ease.Linear).OnComplete(delegate
  {
   CheckLevel(_ac);
  });
 }

 /// <summary>
 /// Runs when the exp bar animation ends; the bars are redrawn whether or not a level was gained.
 /// </summary>
 private void CheckLevel(Actor _ac)
 {
  // maxExpLevelHero is indexed by level - 1, so a hero at level 0 (not owned) does not level up. When a
  // level-up happens, exp is reset to 0 and any overflow is dropped. For example, with a cap of
  // 100, 95 + 10 becomes level +1 with 0 exp.
  if (GameManager.levelHero[_ac.Id] > 0 && GameManager.expHero[_ac.Id] >= GameManager.maxExpLevelHero[GameManager.levelHero[_ac.Id] - 1])
  {
   GameManager.expHero[_ac.Id] = 0;
   GameManager.levelHero[_ac.Id]++;
   if (_levelUpPrefab == null)
   {
    _levelUpPrefab = Resources.Load<GameObject>("UIGP/LevelUp");
   }
   GameObject gameObject = UnityEngine.Object.Instantiate(_levelUpPrefab, _ac.transform.position, Quaternion.identity);
   gameObject.transform.SetParent(_ac.transform);
   UnityEngine.Object.Destroy(gameObject, 1.2f);
   // Reapplies stats for the new level, then refills health to the new max.
   SetDataHero(_ac.gameObject, _ac.Id, isCheck: false);
   _ac.Health.CurrentHealth = _ac.Health.MaxHealth;
   HeroInfo heroByID = DataController.GetHeroByID(_ac.Id);
   HeroStat statHeroByID = DataController.GetStatHeroByID(_ac.Id);
   heroByID.pointLevel++;
   // Energy after level-up is curEnergy + iEnergy × (level - 1): curEnergy 10, iEnergy 2 and new
   // level 5 give 18.
   heroByID.energy = statHeroByID.curEnergy + statHeroByID.iEnergy * (GameManager.levelHero[_ac.Id] - 1);
   checkMissionHp();
   SetTextLevel();
  }
  SetClipExp();
 }

 /// <summary>
 /// A hero death adds its data2 value to _maxHpDie. If GameManager.AllHeroes is not empty and the
 /// dead hero was controlled, control passes on. With none left, the camera goes to the spawner and
 /// the lose screen waits 4 s.
 /// </summary>
 private void ChangeControlAndLose(EventParam param)
 {
  AddHpMax(int.Parse(param.data2.ToString()));
  GameObject gameObject = param.data as GameObject;
  if (GameManager.AllHeroes.Count > 0)
  {
   if (gameObject == _PlayerMain)
   {
    ChangeControl();
   }
  }
  else
  {
   _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
   Lose(4f);
  }
 }

 public void ChangeControl()
 {
  // idHrControl only moves forward. The method recurses past empty or dead slots, and once no slot
  // is left the camera goes to the spawner.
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
    ChangeControl();
   }
  }
  else
  {
   _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
  }
 }

 /// <summary>
 /// Gives slot number control; input and skill 6 are granted only outside auto mode, while the main
 /// status, camera and pet always follow.
 /// </summary>
 private void checkWhenChangePlayer(int number)
 {
  _PlayerMain = _allheroes[number];
  if (!GameManager.isAuto)
  {
   _PlayerMain.GetComponent<PlayerInput>().Active = true;
   if (_PlayerMain.GetComponent<Actor>() != null)
   {
    SkillEngine skillEngine = _PlayerMain.GetComponent<Actor>().SkillEngine;
    if (skillEngine != null && skillEngine.GetSkillById(6) != null)
    {
     skillEngine.GetSkillById(6).IsLocked = false;
    }
   }
  }
  SetEffMainHero();
  _cam1.CameraTargets[0].TargetTransform = _PlayerMain.transform;
  _Pet.GetComponent<PetController>().Player = _PlayerMain;
 }

 /// <summary>
 /// Shows an icon for each non-empty entry among the first three lineup entries and hides the rest.
 /// </summary>
 private void SetIconHero()
 {
  for (int i = 0; i < 3; i++)
  {
   if (GameManager.heroesBattle[i] != -1)
   {
    bgIconHero[i].SetActive(value: true);
    bgIconHero[i].GetComponent<BgHeroesGamePlay>().SetIconHeroes();
   }
   else
   {
    bgIconHero[i].SetActive(value: false);
   }
  }
 }

 /// <summary>
 /// Pauses by time scale before showing the new monster panel, unless the battle is already lost.
 /// </summary>
 public void ShowNewMonster(int idMonster)
 {
  if (!GameManager.isLose)
  {
   Time.timeScale = 0f;
   _showUI.ShowNewMonster(idMonster);
  }
 }

 public void MakeWinHeroes()
 {
  // isStop makes this run once and also blocks a later Lose.
  if (!isStop)
  {
   isStop = true;
   for (int i = 0; i < maxHeroesBattle; i++)
   {
    if (_allheroes[i] != null)
    {
     Actor component = _allheroes[i].GetComponent<Actor>();
     if (!component.Die)
     {
      component.Win = true;
     }
    }
   }
  }
 }

 /// <summary>
 /// Sends the end-of-stage events first, then opens the win screen with the mission flags and the
 /// current _stageInfo.
 /// </summary>
 public void ShowUIWin()
 {
  checkEventStage();
  GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("UIGP/systemWin")) as GameObject;
  SystemWinController component = obj.GetComponent<SystemWinController>();
  component.curStage = crrStage;
  component._UIGamePlay = GetComponent<UIGamePlayTest>();
  component._stageInfo = _stageInfo;
  for (int i = 0; i < 3; i++)
  {
   component.isCompleteMission[i] = isFinishMission[i];
  }
  SetChild(obj);
 }

 public void Lose(float _time)
 {
  // Runs once, and never after MakeWinHeroes. Enemies are set to win and living heroes get input;
  // on Tutorial 0 the tutorial continues instead of a lose screen.
  if (!isStop && !isWinLose)
  {
   isStop = true;
   isWinLose = true;
   _SpawnEnemy.StopSpawn();
   for (int i = 0; i < GameManager.AllEnemies.Count; i++)
   {
    if (GameManager.AllEnemies[i] != null && GameManager.AllEnemies[i].GetComponent<Actor>() != null)
    {
     Actor component = GameManager.AllEnemies[i].GetComponent<Actor>();
     if (!component.Die)
     {
      component.Win = true;
     }
    }
   }
   for (int j = 0; j < GameManager.AllHeroes.Count; j++)
   {
    if (GameManager.AllHeroes[j] != null && GameManager.AllHeroes[j].GetComponent<Actor>() != null)
    {
     Actor hero = GameManager.AllHeroes[j].GetComponent<Actor>();
     if (!hero.Die)
     {
      hero.PlayerInput.Active = true;
     }
    }
   }
   HideBtnSettingAndMission();
   if (GameManager.Tutorial == 0)
   {
    TutorialSweatSay();
   }
   else
   {
    checkEventStage();
    StartCoroutine(ShowUILose(_time));
   }
  }
 }

 private IEnumerator ShowUILose(float _Time)
 {
  // The delay uses scaled time, so it does not advance while time scale is 0.
  yield return new WaitForSeconds(_Time);
  GameObject stLose = UnityEngine.Object.Instantiate(Resources.Load("UIGP/systemLose")) as GameObject;
  SystemLoseController _systemLose = stLose.GetComponent<SystemLoseController>();
  _systemLose.curStage = crrStage;
  _systemLose._UIGamePlay = GetComponent<UIGamePlayTest>();
  for (int i = 0; i < 3; i++)
  {
   _systemLose.isCompleteMission[i] = isFinishMission[i];
  }
  SetChild(stLose);
  EventMissionLose();
 }

 /// <summary>
 /// Team health percent is living current health over (living max health + _maxHpDie): 300/500 and
 /// 200/500 alive plus a death adding 400 give 500/1400, so 35. NeverDie sends 0 when fewer heroes
 /// are alive than were spawned.
 /// </summary>
 private void checkEventStage()
 {
  countHr = 0;
  curHpall = 0f;
  maxHpAll = 0f;
  for (int i = 0; i < maxHeroesBattle; i++)
  {
   if (_allheroes[i] != null && _allheroes[i].GetComponent<Actor>() != null)
   {
    Actor component = _allheroes[i].GetComponent<Actor>();
    if (!component.Die)
    {
     curHpall += component.Health.CurrentHealth;
     maxHpAll += component.Health.MaxHealth;
     countHr++;
    }
   }
  }
  maxHpAll += _maxHpDie;
  checkMissionHp();
  EventManager.TriggerEvent("HealthTeam", (int)(curHpall / maxHpAll * 100f), null);
  EventManager.TriggerEvent("UseLeader", null, null);
  EventManager.TriggerEvent("UseHeroInBattle", null, null);
  EventManager.TriggerEvent("UseOneHero", null, null);
  EventManager.TriggerEvent("FinishStageWithTime", null, null);
  EventManager.TriggerEvent("HeroesBattle", null, null);
  if (countHr < maxHeroesBattle)
  {
   EventManager.TriggerEvent("NeverDie", 0, null);
  }
  else
  {
   EventManager.TriggerEvent("NeverDie", 1, null);
  }
 }

 public void AddHpMax(float hpmax)
 {
  _maxHpDie += hpmax;
 }

 public void checkHealthLeader(int percent, int idPos)
 {
  perHP = percent;
  progressMissionGP[idPos] = 100;
 }

 public void checkCompleteMission(int idPos)
 {
  isFinishMission[idPos] = 1;
 }

 /// <summary>
 /// For the first lineup hero, HealthHero sends 0 below perHP and HealthHero2 sends 0 above it, so
 /// exactly at perHP both send 1. ManyHeroesUnderHealth is sent for each hero, leader included.
 /// </summary>
 public void checkMissionHp()
 {
  for (int i = 0; i < _allheroes.Length; i++)
  {
   if (_allheroes[i] != null && _allheroes[i].GetComponent<Actor>() != null)
   {
    Actor component = _allheroes[i].GetComponent<Actor>();
    if (component.Id == GameManager.heroesBattle[0])
    {
     if (component.Health.CurrentHealthPercentage * 100f < perHP)
     {
      EventManager.TriggerEvent("HealthHero", 0, (int)(component.Health.CurrentHealthPercentage * 100f));
     }
     else
     {
      EventManager.TriggerEvent("HealthHero", 1, (int)(component.Health.CurrentHealthPercentage * 100f));
     }
     if (component.Health.CurrentHealthPercentage * 100f > perHP)
     {
      EventManager.TriggerEvent("HealthHero2", 0, (int)(component.Health.CurrentHealthPercentage * 100f));
     }
     else
     {
      EventManager.TriggerEvent("HealthHero2", 1, (int)(component.Health.CurrentHealthPercentage * 100f));
     }
     EventManager.TriggerEvent("LeaderUnderHealth", (int)(component.Health.CurrentHealthPercentage * 100f), null);
    }
    EventManager.TriggerEvent("ManyHeroesUnderHealth", (int)(component.Health.CurrentHealthPercentage * 100f), null);
   }
  }
 }

 private void EventMissionLose()
 {
  EventManager.TriggerEvent("MissionSystem", 45, 1);
 }

 /// <summary>
 /// On a wave change each living hero heals 8 percent plus 4 per level of Support talent 7 (Fake)
 /// unless challenge 6 is on: level 2 gives 16. Otherwise type 0 heals Hp flat and other types Hp
 /// percent.
 /// </summary>
 public void BuffHpAllHero(int type, int Hp, bool isNextWave)
 {
  for (int i = 0; i < maxHeroesBattle; i++)
  {
   if (_allheroes[i] != null)
   {
    Actor component = _allheroes[i].GetComponent<Actor>();
    if (component.Die)
    {
     continue;
    }
    if (isNextWave)
    {
     if (!NotRecoverHpWave)
     {
      BuffPercent(component, 8 + GameManager.levelTalentSupportFake[7] * 4, 0);
     }
    }
    else if (type == 0)
    {
     BuffHP(component, Hp, false);
    }
    else
    {
     BuffPercent(component, Hp, 1);
    }
   }
  }
 }

 /// <summary>
 /// Percent of max health, truncated: max 1250 at 16 percent gives 200.
 /// </summary>
 private void BuffPercent(Actor _ac, int percent, int type)
 {
  int hp = 0;
  hp = (int)(_ac.Health.MaxHealth * percent / 100f);
  BuffHP(_ac, hp, false);
 }

 /// <summary>
 /// Adds _hp straight to current health, then shows the heal status and number and resends the
 /// leader health events.
 /// </summary>
 public void BuffHP(Actor _ac, int _hp, bool isSteal)
 {
  _ac.Health.CurrentHealth += _hp;
  _ac.StatusEngine.AddStatus(base.gameObject, base.gameObject.GetInstanceID(), _prefab.StatusBuffHp);
  InstanceText(_ac.transform, _prefab.textHpFly, _hp);
  checkMissionHp();
 }

 public void OpenBox()
 {
  BtnMission.interactable = true;
 }

 /// <summary>
 /// Even clicks open the panel and pause; odd clicks close it and resume. The button stays disabled
 /// until OpenBox.
 /// </summary>
 public void OnclickShowMission()
 {
  checkEventStage();
  BtnMission.interactable = false;
  if (countShowMis % 2 == 0)
  {
   _MissionGP.SetActive(value: true);
   _MissionGP.GetComponent<UIMissionChallenge>().OpenUI();
   TimeMission.transform.SetParent(pointTop);
   Time.timeScale = 0f;
  }
  else
  {
   _MissionGP.GetComponent<UIMissionChallenge>().CloseUI();
   TimeMission.transform.SetParent(pointUpperLeft);
   Time.timeScale = 1f;
  }
  countShowMis++;
 }

 public void OnclickPause()
 {
  Time.timeScale = 0f;
  _showUI.ShowUIPauseGamePlay();
 }

 /// <summary>
 /// In auto mode the controlled hero loses input and skill 6 is locked; SetImageAutoMode applies
 /// the toggle.
 /// </summary>
 public void OnclickAutoMode()
 {
  GameManager.isAuto = !GameManager.isAuto;
  SetImageAutoMode();
 }

 /// <summary>
 /// Needs _PlayerMain with a skill 6, so it runs only after heroes exist.
 /// </summary>
 private void SetImageAutoMode()
 {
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
  btnSetting.SetActive(value: false);
  BtnMission.gameObject.SetActive(value: false);
 }

 /// <summary>
 /// Returns true if any lineup hero has less energy than the stage costs at the current difficulty,
 /// taking nothing. Otherwise it takes the cost from each and returns false. It also replaces
 /// _stageInfo, which ShowUIWin passes on.
 /// </summary>
 public bool checkEnergyListHero(int _curStg)
 {
  _stageInfo = DataController.GetStageInfoByIDStage(_curStg);
  switch (GameManager.key_EasyHardHelll)
  {
  case 0:
   energyStg = _stageInfo.energy;
   break;
  case 1:
   energyStg = _stageInfo.energyHard;
   break;
  case 2:
   energyStg = _stageInfo.energyHell;
   break;
  }
  bool flag = false;
  for (int i = 0; i < GameManager.heroesBattle.Length; i++)
  {
   if (GameManager.heroesBattle[i] != -1)
   {
    HeroInfo heroByID = DataController.GetHeroByID(GameManager.heroesBattle[i]);
    if (heroByID.energy < energyStg)
    {
     flag = true;
     break;
    }
   }
  }
  if (!flag)
  {
   ReducEnergy();
  }
  return flag;
 }

 private void ReducEnergy()
 {
  for (int i = 0; i < GameManager.heroesBattle.Length; i++)
  {
   if (GameManager.heroesBattle[i] != -1)
   {
    HeroInfo heroByID = DataController.GetHeroByID(GameManager.heroesBattle[i]);
    heroByID.energy -= energyStg;
   }
  }
 }

 public void FullItems(EventParam param)
 {
  ShowNotifice(14);
 }

 /// <summary>
 /// Keeps one toast at a time by destroying the previous one first.
 /// </summary>
 public void ShowNotifice(int _type)
 {
  if (Noti != null)
  {
   UnityEngine.Object.Destroy(Noti);
  }
  Noti = (UnityEngine.Object.Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject);
  SetChild(Noti);
  Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 200f, 0f);
  Noti.GetComponent<NotificeController>().typeNotifice = _type;
 }

 private void SetChild(GameObject child)
 {
  child.transform.SetParent(pointMid);
  child.transform.localPosition = Vector3.zero;
  child.transform.localScale = Vector3.one;
 }

 /// <summary>
 /// Spawns a pooled number jittered ±0.2 in x and 1.4-1.8 above the target, rounded up: 12.1 shows
 /// 13.
 /// </summary>
 public void InstanceText(Transform pos, GameObject _prefabText, float value)
 {
  GameObject gameObject = PoolFactory.Spawn(_prefabText, pos.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(1.4f, 1.8f), 0f), Quaternion.identity);
  gameObject.transform.SetParent(pointCanvasText);
  gameObject.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
 }

 /// <summary>
 /// A rune with an effect prefab gives each living hero the effect and, 1.6 s later, the rune's
 /// status and text; one without heals each living hero 20 percent.
 /// </summary>
 public void BuffRune(EventParam param)
 {
  RuneController _Rune = param.data as RuneController;
  for (int i = 0; i < maxHeroesBattle; i++)
  {
   if (_allheroes[i] != null)
   {
    Actor component = _allheroes[i].GetComponent<Actor>();
    if (!component.Die)
    {
     if (_Rune.EffRune != null)
     {
      GameObject gameObject = UnityEngine.Object.Instantiate(_Rune.EffRune);
      gameObject.transform.SetParent(component.transform);
      gameObject.transform.localPosition = new Vector3(0f, 0f, -0.3f);
      StartCoroutine(AfterEffRune(component, _Rune));
     }
     else
     {
      BuffPercent(component, 20, 0);
     }
    }
   }
  }
 }

 /// <summary>
 /// The status is sourced from the rune, and the rune object is destroyed after it is applied.
 /// </summary>
 private IEnumerator AfterEffRune(Actor _ac, RuneController _Rune)
 {
  yield return new WaitForSeconds(1.6f);
  InstanceText(_ac.transform, _Rune.textRune, 0f);
  _ac.StatusEngine.AddStatus(_Rune.gameObject, _Rune.GetInstanceID(), _Rune.Status);
  UnityEngine.Object.Destroy(_Rune.gameObject);
 }

 /// <summary>
 /// Fruit heals the eating actor 2 percent of its max health.
 /// </summary>
 private void EatFruit(EventParam param)
 {
  Actor _ac = param.data as Actor;
  BuffPercent(_ac, 2, 1);
 }

 /// <summary>
 /// Uses the preset at this index in ProCamera2DShake's list.
 /// </summary>
 public void ShakeCamera(int idPreset)
 {
  ShakePreset shakePreset = ProCamera2DShake.Instance.ShakePresets[idPreset];
  ProCamera2DShake.Instance.Shake(shakePreset);
 }
}
