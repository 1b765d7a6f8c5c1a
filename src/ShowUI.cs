/*
 * Spawns pause and new-monster popups from Resources prefabs and parents them under pointMid. The
 * settings prefab loads once in Awake, while the new-monster prefab loads on first use and is then
 * reused.
 */
using UnityEngine;

public class ShowUI : MonoBehaviour
{
    public Transform pointMid;
    private GameObject _settingPrefab;
    private GameObject _newMonsterPrefab;

    void Awake()
    {
        if (_settingPrefab == null)
        {
            _settingPrefab = Resources.Load<GameObject>("UIGP/systemSetting");
        }
    }

    /// <summary>
    /// Sets the controller's type to 5. The gameplay pause below leaves type as the prefab sets it
    /// and links the UIGamePlayTest on this object instead.
    /// </summary>
    public void ShowUIPauseChaoGate()
    {
        GameObject _sysSettingClone = Instantiate(_settingPrefab);
        SystemSettingController _controller = _sysSettingClone.GetComponent<SystemSettingController>();
        _controller.type = 5;
        _controller.pointMid = pointMid;
        SetChild(_sysSettingClone);
    }

    public void ShowUIPauseGamePlay()
    {
        GameObject _sysSettingClone = Instantiate(_settingPrefab);
        SystemSettingController _controller = _sysSettingClone.GetComponent<SystemSettingController>();
        _controller.pointMid = pointMid;
        _controller._UIGamePlay = GetComponent<UIGamePlayTest>();
        SetChild(_sysSettingClone);
    }

    public void ShowNewMonster(int idMonster)
    {
        if (_newMonsterPrefab == null)
        {
            _newMonsterPrefab = Resources.Load<GameObject>("UIGP/NewMonster");
        }
        GameObject _sysSettingClone = Instantiate(_newMonsterPrefab);
        _sysSettingClone.GetComponent<NewMonster>().idSkeleton = idMonster;
        SetChild(_sysSettingClone);
    }
    /// <summary>
    /// SetParent keeps the world transform, so local position and scale are reset afterwards to
    /// centre the popup at pointMid at unit scale.
    /// </summary>
    private void SetChild(GameObject child)
    {
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }
}
