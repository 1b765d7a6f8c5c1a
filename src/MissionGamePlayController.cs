using System;
using UnityEngine;

/// <summary>
/// Reports the result of a stage mission during battle: the mission id, its slot (0 to 2) on the
/// stage and the progress count. It counts the stage events that the stage's three missions name
/// (UIGamePlayTest raises them during the fight and in checkEventStage).
/// </summary>
public class MissionGamePlayController : MonoBehaviour
{
    public static event Action<int, int, int> OnMissionCompleted;
    public static event Action<int, int, int> OnMissionFailed;

    /// <summary>
    /// The stage events in the order UIGamePlayTest raises them; a mission's id is the index of
    /// the event it counts.
    /// </summary>
    private static readonly string[] Events =
    {
        "HealthTeam", "UseLeader", "UseHeroInBattle", "UseOneHero", "FinishStageWithTime", "HeroesBattle", "NeverDie",
        "HealthHero", "HealthHero2", "LeaderUnderHealth", "ManyHeroesUnderHealth", "NeverBlink", "NoHitDonus", "NoHitExplode",
        "UseSkill", "Cheese"
    };

    /// <summary>
    /// [stage % 12]: the stage's three missions (the texts MissionGamePlay/Stage&lt;stage&gt;_&lt;slot&gt;)
    /// as id and value pairs. The value is a health percent, a hero id, seconds or a count.
    /// </summary>
    private static readonly int[][] StageMissions =
    {
        new[] { 6, 0, 0, 50, 4, 120 }, new[] { 6, 0, 14, 3, 7, 50 }, new[] { 6, 0, 1, 0, 4, 120 },
        new[] { 6, 0, 0, 60, 11, 0 }, new[] { 6, 0, 14, 5, 10, 30 }, new[] { 6, 0, 5, 2, 9, 40 },
        new[] { 6, 0, 2, 1, 4, 100 }, new[] { 6, 0, 0, 70, 14, 8 }, new[] { 6, 0, 3, 0, 7, 60 },
        new[] { 6, 0, 8, 90, 4, 100 }, new[] { 6, 0, 0, 80, 11, 0 }, new[] { 6, 0, 10, 40, 4, 150 }
    };

    public UIGamePlayTest _UIGamePlay;
    private int[] _mission = new int[0];
    private int[] _count = new int[3];
    private bool[] _failed = new bool[3];

    private void OnEnable()
    {
        foreach (string stageEvent in Events)
        {
            EventManager.RegisterListener(stageEvent, OnStageEvent);
        }
    }

    private void OnDisable()
    {
        foreach (string stageEvent in Events)
        {
            EventManager.RemoveListener(stageEvent, OnStageEvent);
        }
    }

    /// <summary>
    /// The tutorial battle (stage -1) has no missions. A mission that must never break
    /// (LeaderUnderHealth to NoHitExplode) is completed until it breaks; the leader's health
    /// missions give their percent to UIGamePlayTest, which compares the leader with it.
    /// </summary>
    private void Start()
    {
        if (GameManager.stage < 0)
        {
            return;
        }
        _mission = StageMissions[GameManager.stage % 12];
        for (int slot = 0; slot < 3; slot++)
        {
            int id = _mission[slot * 2];
            if (id == 7 || id == 8)
            {
                _UIGamePlay.checkHealthLeader(_mission[slot * 2 + 1], slot);
            }
            else if (id >= 9 && id <= 13)
            {
                _UIGamePlay.checkCompleteMission(slot);
            }
        }
    }

    private void OnStageEvent(EventParam param)
    {
        for (int slot = 0; slot < _mission.Length / 2; slot++)
        {
            if (Events[_mission[slot * 2]] == (string)param.key)
            {
                Count(slot, _mission[slot * 2], _mission[slot * 2 + 1], Convert.ToInt32(param.data), Convert.ToInt32(param.data2));
            }
        }
    }

    private void Count(int slot, int id, int value, int data, int data2)
    {
        int cnt = data;
        bool done;
        switch (id)
        {
            case 1:
                cnt = GameManager.heroesBattle[0];
                done = cnt == value;
                break;
            case 2:
                cnt = Array.IndexOf(GameManager.heroesBattle, value) >= 0 ? 1 : 0;
                done = cnt == 1;
                break;
            case 3:
            case 5:
                cnt = Array.FindAll(GameManager.heroesBattle, hero => hero != -1).Length;
                done = id == 3 ? cnt == 1 : cnt >= value;
                break;
            case 4:
                cnt = (int)(_UIGamePlay.timeBattle - _UIGamePlay.curTimeBattle);
                done = cnt <= value;
                break;
            case 6:
            case 7:
            case 8:
                // 1 is the good case: no hero died, or the leader's health is on the mission's side.
                cnt = id == 6 ? data : data2;
                done = data == 1;
                break;
            case 11:
            case 12:
            case 13:
                cnt = ++_count[slot];
                done = false;
                break;
            case 14:
            case 15:
                cnt = ++_count[slot];
                done = cnt >= value;
                break;
            default:
                // HealthTeam, LeaderUnderHealth and ManyHeroesUnderHealth: a health percent.
                done = data >= value;
                break;
        }
        _failed[slot] |= !done && id >= 9 && id <= 13;
        if (done && !_failed[slot])
        {
            OnMissionCompleted?.Invoke(id, slot, cnt);
        }
        else
        {
            OnMissionFailed?.Invoke(id, slot, cnt);
        }
    }
}
