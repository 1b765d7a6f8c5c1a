using System;
using UnityEngine;

namespace TelraNor.Inspector
{
    /// <summary>
    /// A serialized attribute name; it converts to and from string.
    /// </summary>
    [Serializable]
    public struct Keyword
    {
        [SerializeField]
        private string _value;

        public static implicit operator string(Keyword keyword)
        {
            return keyword._value;
        }

        public static implicit operator Keyword(string value)
        {
            return new Keyword { _value = value };
        }
    }
}
