/*
 * Asset describing one talent: its set id, its id within the set, a display name, a description,
 * and the prefab that TalentManager spawns when the talent is added. The values are set in the
 * inspector and exposed read-only.
 */
using UnityEngine;

namespace Framework.Talent
{
    [CreateAssetMenu(fileName = "TalentData", menuName = "Talent")]
    public class TalentData : ScriptableObject
    {
        public int SetId { get { return _setId; } }
        public int Id { get { return _id; } }

        public string Name { get { return _name; } }

        public string Description { get { return _description; } }

        public GameObject Prefab { get { return _talentPrefab; } }

        [SerializeField]
        private int _setId;

        [SerializeField]
        private int _id;

        [SerializeField]
        private string _name;

        [SerializeField]
        [TextArea(1, 5)]
        private string _description;

        [SerializeField]
        private GameObject _talentPrefab;
    }
}
