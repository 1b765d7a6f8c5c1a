/*
 * Holds prefab references for floating combat texts and status markers, assigned in the Inspector.
 */
using UnityEngine;

public class PrefabGamePlay : MonoBehaviour
{
    public GameObject textDmgPlayerFly;
    public GameObject textDmgEnemiesFly;
    public GameObject textDmgEnemiesCritFly;
    public GameObject textHpFly;
    public GameObject textMiss;
    public GameObject textEvade;
    public GameObject StatusSilent,StatusMainHero,StatusBuffHp;
}
