/*
 * Reacts to statuses added to or removed from actors, as broadcast under "ast" and "rst". For team
 * 1 actors with the story UI present, taunt, stun and shackle raise mission and event triggers,
 * and a shackle on the first battle hero raises "NoRopeByBow". Silence on the main player shows
 * the silentSkills objects, and removing it hides them, checking the story UI before the Chaos
 * Gate one.
 */
using UnityEngine;
using TelraNor.EventSystem;
using Framework.Character;
using Framework.Status;
using System;

public class StatusGamePlay : MonoBehaviour
{
    public UIGamePlayTest _UIGamePlay;
    public UIChaoGateController _UIChaoGate;

    public GameObject[] silentSkills;

    void OnEnable()
    {
        Messenger.AddListener<GameObject, Type>("ast", OnGetStatus);
        Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<GameObject, Type>("ast", OnGetStatus);
        Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
    }

    void OnGetStatus(GameObject _obj, Type _type)
    {
        Actor _getActor = _obj.GetComponent<Actor>();
        
        // Every status on a team 1 actor takes this branch, so silence on team 1 never reaches the
        // silence check below.
        if (_getActor.TeamId == 1)
        {
            if (_UIGamePlay != null)
            {
                if (_type == typeof(Taunt))
                {
                    // Mission 66 advances by one per taunt.
                    EventManager.TriggerEvent("MissionSystem", 66, 1);
                    EventManager.TriggerEvent("DuelEnemy");//Buoc co buoc khong
                }
                else if (_type == typeof(Stun) || _type == typeof(Shackle))
                {
                    EventManager.TriggerEvent("DisableEnemy");
                    if (_type == typeof(Shackle))
                    {
                        // A shackle raises DisableEnemy as a stun does, then mission 65 and its
                        // own event.
                        EventManager.TriggerEvent("MissionSystem", 65, 1);
                        EventManager.TriggerEvent("RopeEnemy");//Mo dom yem tho
                    }
                }
            }
        }
        else if (_getActor.Id == GameManager.heroesBattle[0] && _type == typeof(Shackle))
        {
            if (_UIGamePlay != null)
            {
                EventManager.TriggerEvent("NoRopeByBow", 0);
            }
        }
        else if (_type == typeof(Silence))
        {
            if (_UIGamePlay != null)
            {
                if (_UIGamePlay._PlayerMain != null && _obj == _UIGamePlay._PlayerMain)
                {
                    SilentSkill();
                }
            }
            else if (_UIChaoGate != null)
            {
                if (_UIChaoGate._PlayerMain != null && _obj == _UIChaoGate._PlayerMain)
                {
                    SilentSkill();
                }
            }
        }
    }

    private void OnRemoveStatus(GameObject _obj, BaseStatus _status)
    {
        Actor _getActor = _obj.GetComponent<Actor>();

        // Hiding requires team 0, while showing only required the actor not to be on team 1.
        if (_getActor.TeamId == 0 && _status.GetType() == typeof(Silence))
        {
            if (_UIGamePlay != null)
            {
                if (_UIGamePlay._PlayerMain != null && _obj == _UIGamePlay._PlayerMain)
                {
                    EndSilentSkill();
                }
            }
            else if (_UIChaoGate != null)
            {
                if (_UIChaoGate._PlayerMain != null && _obj == _UIChaoGate._PlayerMain)
                {
                    EndSilentSkill();
                }
            }
        }
    }

    public void SilentSkill()
    {
        // Shows every silentSkills object; EndSilentSkill hides the same set.
        for (int i = 0; i < silentSkills.Length; i++)
        {
            silentSkills[i].SetActive(true);
        }
    }

    public void EndSilentSkill()
    {
        for (int i = 0; i < silentSkills.Length; i++)
        {
            silentSkills[i].SetActive(false);
        }
    }
}
