using System;
using UnityEngine;

/// <summary>
/// Reports the result of a stage mission during battle: the mission id, its slot (0 to 2) on the
/// stage and the progress count.
/// </summary>
public class MissionGamePlayController : MonoBehaviour
{
    public static event Action<int, int, int> OnMissionCompleted;
    public static event Action<int, int, int> OnMissionFailed;
}
