/*
 * Holds inspector references to a bean path, a bean prefab and a starting place, and has no
 * behaviour of its own.
 */
using UnityEngine;

namespace Framework.Skill {
  public class InitializeBean : MonoBehaviour {
    [SerializeField] private GameObject _beanPath;
    [SerializeField] private GameObject _beanPrefab;
    [SerializeField] private Transform _beanStartingPlace;
  }
}
