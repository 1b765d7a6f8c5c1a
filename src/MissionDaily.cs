/*
 * Builds the daily mission list once on Start. For each of the ten ids in
 * GameManager.idMissionDaily it finds the matching type-1 rows in CSVReader.dataMission. It clones
 * one bgMission card per match and binds it to the saved progress in
 * DataController.ListMissionDaily.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionDaily : MonoBehaviour
{
    public Transform content;
    public GameObject bgMission;

    public SystemMissionController _systemMissionCon;

    private List<MissionController> listMission = new List<MissionController>();

    private List<int> listIdMissison = new List<int>();

    private void Start()
    {
        InstanceMissionWhenStart();
    }

    private void InstanceMissionWhenStart()
    {
        for (int i = 0; i < 10; i++)
        {
            // The whole table is scanned for each slot, so a daily id with more than one type-1
            // row produces one card per row.
            for(int k = 0; k < CSVReader.dataMission.Length; k++)
            {
                if (CSVReader.dataMission[k].type == 1 && CSVReader.dataMission[k].id == GameManager.idMissionDaily[i])
                {
                    // Saved daily progress is indexed by id minus 1000: id 1003 uses
                    // ListMissionDaily[3].
                    LoadMission(DataController.ListMissionDaily[CSVReader.dataMission[k].id - 1000], CSVReader.dataMission[k]);
                }
            }
        }
    }

    private void LoadMission(MissionMain _mis, DataMission _data)
    {
        GameObject _eachMission = Instantiate(bgMission);
        _eachMission.transform.SetParent(content);
        _eachMission.transform.localScale = Vector3.one;

        MissionController _MissionCon = _eachMission.GetComponent<MissionController>();
        // These fields are set right after Instantiate, before the card's Start runs on a later
        // frame, so its first draw already sees them.
        _MissionCon.typeMission = 1;
        _MissionCon._Mission = _mis;
        _MissionCon._ListDataMission.Add(_data);
        _MissionCon._systemMission = _systemMissionCon;
        listMission.Add(_MissionCon);
        listIdMissison.Add(_data.id);
    }
}
