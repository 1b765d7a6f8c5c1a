/*
 * Runs the tabbed main-mission screen. Each tab index selects a content container and the type-0
 * rows whose type2 equals it. A tab's cards are built only the first time it is opened; later
 * visits only call SetBtnAndBonus on each card. listMission and listIdMissison are parallel lists,
 * with the same index meaning the same card, and they group all tier rows of one mission id onto
 * one card. SetPointRed counts claimable missions per type2 for the red badges.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class MissionSystem : MonoBehaviour
{
    public Transform Selected;
    public Transform[] content;

    public Image[] ImageBgTitle;
    public Image[] btnTypeMission;
    public GameObject[] posBtn;
    public GameObject[] typeMission;
    public GameObject[] pointRed;
    public GameObject bgMission;

    public Text[] textPointRed;

    public Sprite titlePick;
    public Sprite titleNotPick;

    public int idBtnMission;

    public Material _gray;

    private DataMission _MissionCheck;
    private DataMission _MissionA;

    private List<MissionController> listMission = new List<MissionController>();

    private List<int> listIdMissison = new List<int>();

    public SystemMissionController _systemMissionCon;

    /// <summary>
    /// One slot per tab. type2 values index this array, pointRed and textPointRed directly.
    /// </summary>
    private int[] numberpointRed = new int[6];

    private List<DataMission> _ListData = new List<DataMission>();

    private void Start()
    {
        OnclickBtnMissionSystem(0);
    } 

    public void OnclickBtnMissionSystem(int idBtn)
    {
		idBtnMission = idBtn;  
        // The chosen tab is drawn normally, and the others are grayed with _gray and a half-bright
        // tint, with their panels hidden.
        for(int i = 0; i < ImageBgTitle.Length; i++)
        {
            if(i == idBtn)
            {
                ImageBgTitle[i].sprite = titlePick;
                btnTypeMission[i].material = null;
                btnTypeMission[i].color = new Color(1, 1, 1, 1);
                typeMission[i].SetActive(true);

            } else
            {
                ImageBgTitle[i].sprite = titleNotPick;
                btnTypeMission[i].material = _gray;
                btnTypeMission[i].color = new Color(0.5f, 0.5f, 0.5f, 1);
                typeMission[i].SetActive(false);

            }
            ImageBgTitle[i].SetNativeSize();
        }
        if(content[idBtnMission].childCount == 0)
        {
			InstanceMission();
        } else
        {
            foreach(Transform child in content[idBtnMission])
            {
				MissionController _cont = child.gameObject.GetComponent<MissionController>();
                _cont.SetBtnAndBonus();
            }
        }
        
        SetSelect();
        SetPointRed();
    }

    /// <summary>
    /// Clears the grouping lists as well as the cards, so each build starts from an empty list of
    /// ids.
    /// </summary>
    private void DeleteChildInContent()
    {
        listMission.Clear();
        listIdMissison.Clear();
        _ListData.Clear();
        foreach(Transform child in content[idBtnMission])
        {
            Destroy(child.gameObject);
        }
    }

    private void InstanceMission()
    {
        DeleteChildInContent();

        for (int i = 0; i < CSVReader.dataMission.Length; i++)
        {  
            if (CSVReader.dataMission[i].type == 0 && CSVReader.dataMission[i].type2 == idBtnMission)
            {
                _ListData.Add(CSVReader.dataMission[i]);
            }
        }
		InstanceMissionTrust();
    }

    /// <summary>
    /// Returns the row with this id and star, or null when there is none.
    /// </summary>
    private DataMission GetMissionCheck(List<DataMission> _list, int _id, int _star)
    {
        DataMission _data = null;
        for(int i = 0; i < _list.Count; i++)
        {
            if(_list[i].id == _id && _list[i].star == _star)
            {
                _data = _list[i];
                break;
            }
        }

        return _data;
    }

    /// <summary>
    /// The first row seen for an id creates the card, and each later row with that id is appended
    /// to the same card, so the card's list holds every tier in table order. Example: rows for id 5
    /// with stars 0, 1, 2 and saved starMission 1 give a tier count of 3; the row with star 1 is
    /// checked, and if saved progress has reached its maxprogress the card is placed at the top.
    /// </summary>
    private void InstanceMissionTrust()
    {
        for(int i = 0; i < _ListData.Count; i++)
        {
            if(!listIdMissison.Contains(_ListData[i].id))
            {
                // DataController.ListMissionSystem is indexed by mission id. A starMission equal
                // to the tier count means all tiers are claimed, and the card is listed normally.
                if(DataController.ListMissionSystem[_ListData[i].id].starMission < _ListData.Count(x => x.id == _ListData[i].id))
                {
                    _MissionCheck = GetMissionCheck(_ListData, _ListData[i].id, DataController.ListMissionSystem[_ListData[i].id].starMission);
                    if (DataController.ListMissionSystem[_ListData[i].id].progress >= _MissionCheck.maxprogress)
                    {
                        LoadMission(DataController.ListMissionSystem[_ListData[i].id], _ListData[i], true);
                    }
                    else
                    {
                        LoadMission(DataController.ListMissionSystem[_ListData[i].id], _ListData[i], false);
                    }
                } else
                {
                    LoadMission(DataController.ListMissionSystem[_ListData[i].id], _ListData[i], false);
                }
            } else
            {  
                listMission[listIdMissison.IndexOf(_ListData[i].id)]._ListDataMission.Add(_ListData[i]);
            }
        }  
    }

    /// <summary>
    /// Counts are rebuilt from zero across all tabs, not just the open one. A mission counts when
    /// its current tier exists and saved progress has reached that tier's maxprogress. Two such
    /// missions with type2 1 put "2" on badge 1.
    /// </summary>
    public void SetPointRed()
    {
        for(int i = 0; i < numberpointRed.Length; i++)
        {
            numberpointRed[i] = 0;
        }

        for (int i = 0; i < DataController.ListMissionSystem.Count; i++)
        {
            if(DataController.ListMissionSystem[i].typeMission == 0)
            {
                if(DataController.ListMissionSystem[i].starMission < CSVReader.dataMission.Count(x => x.id == DataController.ListMissionSystem[i].idMission))
                {
                    _MissionA = CSVReader.dataMission.ToList().Find(x => x.id == DataController.ListMissionSystem[i].idMission && x.star == DataController.ListMissionSystem[i].starMission);

                
                    if (_MissionA != null && DataController.ListMissionSystem[i].progress >= _MissionA.maxprogress)
                    {
                        numberpointRed[_MissionA.type2]++;
                    }
                }
               
            }
        }

        for (int i = 0; i < numberpointRed.Length; i++)
        {
            if(numberpointRed[i] > 0)
            {
                pointRed[i].SetActive(true);
                textPointRed[i].text = numberpointRed[i].ToString();
            } else
            {
                pointRed[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves the highlight under the chosen tab's button, centred, slightly enlarged, and drawn
    /// first so it sits behind the button.
    /// </summary>
    private void SetSelect()
    {
        Selected.SetParent(posBtn[idBtnMission].transform);
        Selected.localPosition = Vector3.zero;
        Selected.localScale = new Vector3(1.04f, 1.04f, 1.04f);
        Selected.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Selected.transform.SetAsFirstSibling();
    }

    private void LoadMission(MissionMain _mis, DataMission _data, bool isComplete)
    {
        GameObject _eachMission = Instantiate(bgMission);
        _eachMission.transform.SetParent(content[idBtnMission]);
        // Claimable missions are moved to the top of their list. Others keep their order of
        // creation.
        if(isComplete == true)
        {
            _eachMission.transform.SetAsFirstSibling();

        }
        _eachMission.transform.localScale = Vector3.one;
		
		MissionController _MissionCon = _eachMission.GetComponent<MissionController>();
        _MissionCon.typeMission = 0;
        _MissionCon._Mission = _mis;
        _MissionCon._ListDataMission.Add(_data);
        _MissionCon._systemMission = _systemMissionCon;
        listMission.Add(_MissionCon);
        listIdMissison.Add(_data.id);
    }
}
