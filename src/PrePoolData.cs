/*
 * Serializable pair of a prefab and a count, read when warming the pool factory.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PrePoolData
{
    public GameObject Prefab;
    public int Size;
}
