/*
 * Moves an icon to a target at a fixed speed, then plays a sound and destroys itself, and only an
 * instance with stt 0 also calls the mission system's RunText for its type.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class ResourcesFly : MonoBehaviour
{
    public int type;
    public int stt;
    public SystemMissionController _systemMission;



    public void Fly(Vector2 posFly)
    {
        transform.DOMove(posFly, 600).SetEase(Ease.OutQuad).SetSpeedBased().SetDelay(0.1f).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "coinChange");
        if(stt == 0)
        {
            _systemMission.RunText(type);
        }
        Destroy(gameObject);
    }


}
