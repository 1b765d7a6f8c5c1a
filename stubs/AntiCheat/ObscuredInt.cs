// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): an int kept in memory XOR'ed with a random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// Each value gets its own random key and no decoy copy is kept, so unlike the toolkit
        /// nothing here reports a changed value to its cheat detector.
        /// </summary>
        private int _key;
        private int _hidden;

        private ObscuredInt(int value)
        {
            _key = Random.Shared.Next();
            _hidden = value ^ _key;
        }

        private int Value
        {
            get { return _hidden ^ _key; }
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Value;
        }

        public static ObscuredInt operator ++(ObscuredInt a) { return a.Value + 1; }
        public static ObscuredInt operator --(ObscuredInt a) { return a.Value - 1; }
        public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b) { return a.Value + b.Value; }
        public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b) { return a.Value - b.Value; }
        public static ObscuredInt operator *(ObscuredInt a, ObscuredInt b) { return a.Value * b.Value; }
        public static ObscuredInt operator /(ObscuredInt a, ObscuredInt b) { return a.Value / b.Value; }
        public static bool operator ==(ObscuredInt a, ObscuredInt b) { return a.Value == b.Value; }
        public static bool operator !=(ObscuredInt a, ObscuredInt b) { return a.Value != b.Value; }

        public bool Equals(ObscuredInt other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && Equals((ObscuredInt)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
