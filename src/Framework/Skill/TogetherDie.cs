/*
 * Links actors so they die together. When this GameObject's hzero message arrives, every linked
 * actor loses invincibility and has its health set to 0. With _twoWay, linked actors' ids are also
 * tracked, and once every linked actor has died this actor's own health is set to 0. Listening
 * starts only when Initialize is called and stops on disable, which also clears the tracked ids.
 */
using System.Collections.Generic;
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    public class TogetherDie : MonoBehaviour
    {
        [SerializeField]
        private bool _twoWay;

        [SerializeField]
        private List<Actor> _linkedActors;

        public List<Actor> LinkedActors
        {
            get
            {
                return _linkedActors;
            }
        }

        private Actor _actor;
        private HashSet<int> _ids;

        void OnDisable()
        {
            Messenger.RemoveListener<int>("hzero", OnMasterDie);

            if (_ids != null)
                _ids.Clear();
        }

        void Awake()
        {
            _actor = GetComponent<Actor>();
            // Replaces any Inspector-assigned list with an empty one, so links come only from
            // AddLinkedActor.
            _linkedActors = new List<Actor>();

            if (_twoWay)
                _ids = new HashSet<int>();
        }

        private void OnMasterDie(int id)
        {
            if (id == gameObject.GetInstanceID())
            {
                for (int i = _linkedActors.Count - 1; i >= 0; i--)
                {
                    var actor = _linkedActors[i];

                    if (actor != null)
                    {
                        actor.Health.Invincible = false;
                        actor.Health.CurrentHealth = 0f;
                    }
                }

                _linkedActors.Clear();
            }
            else if (_twoWay && _ids.Contains(id))
            {
                // Example: with two linked actors, the first death removes one entry, and the
                // second empties the list and kills this actor.
                _ids.Remove(id);

                for (int i = _linkedActors.Count - 1; i >= 0; i--)
                {
                    var actor = _linkedActors[i];

                    if (actor != null && actor.gameObject.GetInstanceID() == id)
                    {
                        _linkedActors.RemoveAt(i);
                        break;
                    }
                }

                if (_linkedActors.Count == 0)
                {
                    _actor.Health.CurrentHealth = 0f;
                }
            }
        }

        public void Initialize()
        {
            Messenger.AddListener<int>("hzero", OnMasterDie);
        }

        public void AddLinkedActor(Actor actor)
        {
            _linkedActors.Add(actor);

            if (_twoWay)
            {
                // _ids exists only if _twoWay was set when Awake ran.
                _ids.Add(actor.gameObject.GetInstanceID());
            }
        }
    }
}
