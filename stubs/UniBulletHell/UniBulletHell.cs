// Stand-in for Uni Bullet Hell: the shot controller and the spiral shot's spawn event; no bullets are fired.
using System;
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    public void StartShotRoutine()
    {
    }

    public void StopShotRoutine()
    {
    }
}

public class UbhSpiralShot : MonoBehaviour
{
    public event Action<GameObject> OnSpawnBullet;
}
