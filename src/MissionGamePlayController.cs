using System;
using UnityEngine;

/// <summary>
/// Reports the result of a stage mission during battle: the mission id, its slot (0 to 2) on the
/// stage and the progress count. It counts the stage events that the stage's three missions name
/// (UIGamePlayTest raises them in checkEventStage and during the fight).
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
    /// Every stage's three missions (the texts MissionGamePlay/Stage&lt;stage&gt;_&lt;slot&gt;) as id and
    /// value pairs: clear the stage (within the battle's 300 s), no hero falls, and the leader's
    /// health at 50% or more.
    /// </summary>
    private static readonly int[] StageMissions = { 4, 300, 6, 0, 7, 50 };

    public UIGamePlayTest _UIGamePlay;
    /// <summary>
    /// The tutorial battle (stage -1) has no missions.
    /// </summary>
    private bool _hasMissions;

    private void OnEnable()
    {
        for (int slot = 0; slot < 3; slot++)
        {
            EventManager.RegisterListener(Events[StageMissions[slot * 2]], OnStageEvent);
        }
    }

    private void OnDisable()
    {
        for (int slot = 0; slot < 3; slot++)
        {
            EventManager.RemoveListener(Events[StageMissions[slot * 2]], OnStageEvent);
        }
    }

    /// <summary>
    /// The leader's health mission gives its percent to UIGamePlayTest, which compares the leader
    /// with it when it raises HealthHero.
    /// </summary>
    private void Start()
    {
        _hasMissions = GameManager.stage >= 0;
        for (int slot = 0; slot < 3 && _hasMissions; slot++)
        {
            if (StageMissions[slot * 2] == 7)
            {
                _UIGamePlay.checkHealthLeader(StageMissions[slot * 2 + 1], slot);
            }
        }
    }

    private void OnStageEvent(EventParam param)
    {
        for (int slot = 0; slot < 3 && _hasMissions; slot++)
        {
            int id = StageMissions[slot * 2];
            if (Events[id] == (string)param.key)
            {
                Count(id, slot, StageMissions[slot * 2 + 1], Convert.ToInt32(param.data), Convert.ToInt32(param.data2));
            }
        }
    }

    /// <summary>
    /// FinishStageWithTime holds once the battle has ended with no enemy left (a loss leaves them
    /// standing) within the value's seconds. NeverDie and HealthHero come with 1 when they hold (no
    /// hero died; the leader at or above the percent); HealthHero's count is the leader's health.
    /// </summary>
    private void Count(int id, int slot, int value, int data, int data2)
    {
        int cnt = data;
        bool done = data == 1;
        if (id == 4)
        {
            cnt = (int)(_UIGamePlay.timeBattle - _UIGamePlay.curTimeBattle);
            done = _UIGamePlay.isWinLose && GameManager.AllEnemies.Count == 0 && cnt <= value;
        }
        else if (id == 7)
        {
            cnt = data2;
        }
        if (done)
        {
            OnMissionCompleted?.Invoke(id, slot, cnt);
        }
        else
        {
            OnMissionFailed?.Invoke(id, slot, cnt);
        }
    }
}
