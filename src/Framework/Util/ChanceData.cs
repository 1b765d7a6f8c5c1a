/*
 * Serializable pair of a prefab and a chance in the 0–1 inspector range, read by SpawnSkill's
 * spawn roll.
 */
using UnityEngine;

namespace Framework.Util {
	[System.Serializable]
	public class ChanceData 
	{
		[SerializeField]
		private GameObject _prefab;
		[SerializeField, Range(0, 1)]
		private float _chance;

		public GameObject Prefab {
			get { return _prefab; }
		}

		public float Chance {
			get { return _chance; }
		}
	}
}
