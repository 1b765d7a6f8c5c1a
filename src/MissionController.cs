/*
 * Drives one mission card in the mission lists. typeMission 0 is a tiered mission:
 * _ListDataMission holds one row per tier, and _Mission.starMission is both the index of the
 * current tier and the number of tiers already claimed. It equals Count once every tier is done.
 * typeMission 1 is a single-row mission. Start fills the text, stars and icon. SetBtnAndBonus is
 * public so the owning list can refresh the card. OnclickReceive pays the current tier, advances
 * starMission and redraws everything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionController : MonoBehaviour
{
    public int typeMission;
    public List<DataMission> _ListDataMission = new List<DataMission>();
    public MissionMain _Mission;
    public SystemMissionController _systemMission;

    public GameObject btnReceive;
    public GameObject btnNotReceive;
    public GameObject star;
    public GameObject effLight;
    public Transform pointstar;
    public Image ImageBonus;
    public Image clipProgress;
    public Image IconMission;
    public Image ImageFrame;
    public Image ImageChe;

    public Text textNameMission;
    public Text textDesMission;
    public Text textBonus;
    public Text textProgress;

    public Transform posCoin;

    public Sprite starLight;
    public Sprite starGray;
    public Sprite[] SpriteBonus;
    public Sprite[] SpriteFrame;

    private void Start()
    {
        if(typeMission == 0)
        {
            SetStar();
            SetTextNameMission();

        } else if(typeMission == 1)
        {
            SetTextNameMissionDaily();
        }

        SetIconQuest();
        SetBtnAndBonus();
    }

    /// <summary>
    /// Icon and frame come from the first row only, so every tier of a mission shares them; type2
    /// indexes SpriteFrame.
    /// </summary>
    private void SetIconQuest()
    {
        Sprite _IconQuest = Resources.Load<Sprite>("IconQuest/" + _ListDataMission[0].nameicon);
        IconMission.sprite = _IconQuest;
        IconMission.SetNativeSize();
        ImageFrame.sprite = SpriteFrame[_ListDataMission[0].type2];
        ImageFrame.ToString();
    }

    private void DeleteChildStar()
    {
        foreach(Transform child in pointstar)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Old stars are destroyed first so redraws after a claim don't stack. There is one star per
    /// tier, and the first starMission stars are lit: with 3 tiers and starMission 1, one star is
    /// lit and two are gray.
    /// </summary>
    private void SetStar()
    {
        DeleteChildStar();
        for(int i = 0; i < _ListDataMission.Count; i++)
        {
            GameObject _star = Instantiate(star);
            _star.transform.SetParent(pointstar);
            _star.transform.localScale = Vector3.one;
            if(i < _Mission.starMission)
            {
                _star.GetComponent<Image>().sprite = starLight;
            } else
            {
                _star.GetComponent<Image>().sprite = starGray;
            }
            _star.GetComponent<Image>().SetNativeSize();
        }
    }

    private void SetTextNameMission()
    {
        // Missions 26 and 27 have text keys per tier, suffixed by tier number from 1. With 3 tiers
        // and starMission 1 the suffix is 2. Once all are claimed (starMission 3) the suffix stays
        // 3, the last tier.
        if(_Mission.idMission == 26 || _Mission.idMission == 27)
        {
            if(_Mission.starMission < _ListDataMission.Count)
            {
                textNameMission.text = I2.Loc.ScriptLocalization.Get("Mission/Name_MainMission_" + _Mission.idMission + "_" + (_Mission.starMission + 1));
                textDesMission.text = I2.Loc.ScriptLocalization.Get("Mission/Des_MainMission_" + _Mission.idMission + "_" + (_Mission.starMission + 1));

            } else
            {
                textNameMission.text = I2.Loc.ScriptLocalization.Get("Mission/Name_MainMission_" + _Mission.idMission + "_" + _Mission.starMission);
                textDesMission.text = I2.Loc.ScriptLocalization.Get("Mission/Des_MainMission_" + _Mission.idMission + "_" + _Mission.starMission);
            }
        } else
        {
            // Other missions share one name key, and the description formats in the target of the
            // current tier, or of the last tier once all are claimed, so the index never reaches
            // Count.
            textNameMission.text = I2.Loc.ScriptLocalization.Get("Mission/Name_MainMission_" + _Mission.idMission);
            if (_Mission.starMission < _ListDataMission.Count)
            {
                textDesMission.text = string.Format(I2.Loc.ScriptLocalization.Get("Mission/Des_MainMission_" + _Mission.idMission), _ListDataMission[_Mission.starMission].maxprogress);

            } else
            {
                textDesMission.text = string.Format(I2.Loc.ScriptLocalization.Get("Mission/Des_MainMission_" + _Mission.idMission), _ListDataMission[_ListDataMission.Count - 1].maxprogress);
            }
        }
    }

    private void SetTextNameMissionDaily()
    {
        // Daily text keys are numbered from the mission id minus 999, so id 1000 reads key "_1".
        textNameMission.text = I2.Loc.ScriptLocalization.Get("Mission/Name_DailyMission_" + (_Mission.idMission - 999));
        textDesMission.text = I2.Loc.ScriptLocalization.Get("Mission/Des_DailyMission_" + (_Mission.idMission - 999));
    }

    public void SetBtnAndBonus()
    {
        // Past the last tier the card shows a full bar and hides both buttons, the progress text
        // and the bonus text.
        if(_Mission.starMission < _ListDataMission.Count)
        {
            // effLight is shown only while the current tier's reward can be claimed.
            if (_Mission.progress >= _ListDataMission[_Mission.starMission].maxprogress)
            {
                btnReceive.SetActive(true);
                clipProgress.fillAmount = 1;
                effLight.SetActive(true);
            }
            else
            {
                btnReceive.SetActive(false);
                effLight.SetActive(false);
                clipProgress.fillAmount = _Mission.progress / _ListDataMission[_Mission.starMission].maxprogress;
            }
            textProgress.text = _Mission.progress + "/" + _ListDataMission[_Mission.starMission].maxprogress;
            btnNotReceive.SetActive(true);

            textBonus.text = _ListDataMission[_Mission.starMission].bonus.ToString();
            // idbonus indexes SpriteBonus with the same numbering AddBonus uses: 0 to 2 for
            // currencies, 3 and 4 for materials.
            ImageBonus.sprite = SpriteBonus[_ListDataMission[_Mission.starMission].idbonus];
            ImageBonus.SetNativeSize();
        } else
        {
            btnReceive.SetActive(false);
            btnNotReceive.SetActive(false);
            clipProgress.fillAmount = 1;
            textProgress.gameObject.SetActive(false);
            textBonus.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The bonus and the coin effect must run before starMission++, because both read the current
    /// tier's row; after the increment they would read the next tier, or index past the list's end
    /// on the last tier.
    /// </summary>
    public void OnclickReceive()
    {
        AddBonus();
        // Only idbonus 0 to 2 get the flying effect; material rewards (3, 4) are added without it.
        if (_ListDataMission[_Mission.starMission].idbonus < 3)
        {
            _systemMission.MakeCoinFly(posCoin, _ListDataMission[_Mission.starMission].idbonus);

        }
        _Mission.starMission++;

        if(typeMission == 0)
        {
            SetStar();
            SetTextNameMission();

			//Process bugs Receive Quest 26-27
			if (_Mission.idMission == 26 || _Mission.idMission == 27)
			{
				// The reset happens only while tiers remain, so the finished state of the last
				// tier is kept.
				if (_Mission.starMission < _ListDataMission.Count)
				{
					//Reset process
					_Mission.receive = 0;
					_Mission.progress = 0;
				}
			}
		}
		else if (typeMission == 1)
        {
            SetTextNameMissionDaily();

            // Claiming a daily mission raises two MissionSystem events with these ids and a count
            // of 1.
            EventManager.TriggerEvent("MissionSystem", 36, 1);
            EventManager.TriggerEvent("MissionSystem", 1016, 1);

        }

        // Redraws the card for the new tier and then refreshes the red-dot counts kept by
        // _systemMission.
        SetBtnAndBonus();
        _systemMission.SetPointRedAgain();
    }

    /// <summary>
    /// Adds the current tier's bonus to the GameManager total picked by idbonus. Currencies also
    /// fire a MissionSystem event (51 to 53) carrying the amount. Any idbonus outside 0 to 4 grants
    /// nothing.
    /// </summary>
    private void AddBonus()
    {
        switch (_ListDataMission[_Mission.starMission].idbonus)
        {
            case 0:
                GameManager.totalCoin += _ListDataMission[_Mission.starMission].bonus;
                EventManager.TriggerEvent("MissionSystem", 51, _ListDataMission[_Mission.starMission].bonus);
                break;
            case 1:
                GameManager.totalGem += _ListDataMission[_Mission.starMission].bonus;
                EventManager.TriggerEvent("MissionSystem", 52, _ListDataMission[_Mission.starMission].bonus);
                break;
            case 2:
                GameManager.totalStone += _ListDataMission[_Mission.starMission].bonus;
                EventManager.TriggerEvent("MissionSystem", 53, _ListDataMission[_Mission.starMission].bonus);
                break;
            case 3:
                //Soul heroes
                GameManager.MaterialCondition[0] += _ListDataMission[_Mission.starMission].bonus;
                break;
            case 4:
                //Fragment
                GameManager.MaterialCondition[1] += _ListDataMission[_Mission.starMission].bonus;
                break;
        }
    }
}
