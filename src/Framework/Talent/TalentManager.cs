/*
 * Singleton that indexes talent assets and spawns talents for the tracked actors. Awake builds one
 * dictionary per TalentGroup, keyed by the group's array position, with each inner dictionary
 * keyed by TalentData.Id. AddTalent looks up the set and talent ids, spawns the prefab under this
 * transform through PoolFactory, gives it the actor list and calls Begin. It keeps each talent so
 * Update can call Run on it every frame.
 */
using Framework.Character;
using TelraNor.Util;

using System.Collections.Generic;

using UnityEngine;

namespace Framework.Talent
{
	public class TalentManager : SingletonMonoBehaviour<TalentManager>
	{
		[SerializeField]
		private string _rootFolder = "Talents";

		[SerializeField]
		private string[] _folderPaths;

		[SerializeField]
		private List<BaseTalent> _talents;

		[SerializeField]
		private List<Actor> _actors;

		[SerializeField]
		private TalentGroup[] _talentGroups;

		private Dictionary<int, Dictionary<int, TalentData>> _talentDict;

        protected override void Awake() 
        {
            base.Awake();
            Initialize();
        }

        public void Initialize()
		{
			_talentDict = new Dictionary<int, Dictionary<int, TalentData>>(_folderPaths.Length);
			// The set id AddTalent expects is the group's index in _talentGroups, not
			// TalentData.SetId.
			for (int i = 0; i < _talentGroups.Length; i++)
			{
				_talentDict.Add(i, new Dictionary<int, TalentData>());
				foreach (var talentData in _talentGroups[i].Talents)
				{
					// Duplicate ids within one group make Add throw.
					_talentDict[i].Add(talentData.Id, talentData);
				}
			}
		}

        public void AddActor(Actor actor)
        {
            if (_actors == null)
            {
                _actors = new List<Actor>(3);
            }
            // Duplicates are ignored, so each actor appears in the list once.
            if (!_actors.Contains(actor))
            {
                _actors.Add(actor);
            }
        }

		public void AddTalent(int setId, int talentId)
		{
			if (!_talentDict.ContainsKey(setId) || !_talentDict[setId].ContainsKey(talentId))
			{
				// An unknown set or talent id logs an error, and nothing is spawned.
				Debug.LogError("Talent id out of range");
				return;
			}

			var talent = _talentDict[setId][talentId];
			var talentComp = PoolFactory.Spawn<BaseTalent>(talent.Prefab, transform, Vector3.zero, Quaternion.identity);
			// When _actors already exists, the list object itself is passed. Actors added later
			// therefore show up in Players of talents already spawned, though Begin does not run
			// again for them.
			talentComp.Players = _actors;
			talentComp.Begin();
			_talents.Add(talentComp);
		}

        [System.Serializable]
		private class TalentGroup {
			public TalentData[] Talents;
		}

		private void Update()
		{
			foreach (var talent in _talents)
			{
				talent.Run();
			}
		}
    }
}
