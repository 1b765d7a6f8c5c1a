/*
 * Persistent listener that turns each "MissionSystem" event into mission progress: the first value
 * picks the mission and the second is added to its progress.
 */
using UnityEngine;

public class AllMissionManager : MonoBehaviour
{

    public static AllMissionManager Instance { get; private set; }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    private void OnEnable()
    {
        EventManager.RegisterListener("MissionSystem", AllMission);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener("MissionSystem", AllMission);
    }

    private void AllMission(EventParam param)
    {
        // Values arrive as object and are read through ToString, so ints or numeric strings both
        // parse; (1000, 1) adds 1 to daily mission 1000.
        int missionID = int.Parse(param.data.ToString());
        int count = int.Parse(param.data2.ToString());
        MissionMain mission = DataController.GetMissionMainByID(missionID);
        mission.progress += count;
    }
}
