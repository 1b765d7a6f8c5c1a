/*
 * Maps integer tags to lists of game objects so that callers can tag objects and later test
 * membership.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Util
{
    public class TagSearcher
    {
        private Dictionary<int, List<GameObject>> _tagDict;

        public TagSearcher()
        {
            _tagDict = new Dictionary<int, List<GameObject>>();
        }

        public void AddTag(GameObject go, int tag)
        {
            if (_tagDict.ContainsKey(tag))
            {
                // An object is stored once per tag, and repeat adds are ignored; the list lookup
                // is linear.
                if (!_tagDict[tag].Contains(go))
                {
                    _tagDict[tag].Add(go);
                }
            }
            else
            {
                _tagDict.Add(tag, new List<GameObject>());
                _tagDict[tag].Add(go);
            }
        }

        public bool HasTag(GameObject go, int tag)
        {
            if (_tagDict.ContainsKey(tag))
            {
                return _tagDict[tag].Contains(go);
            }
            // An unknown tag reports false rather than throwing.
            return false;
        }
    }
}
