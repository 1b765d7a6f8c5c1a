// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): PlayerPrefs with the keys and values stored encoded.
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        /// <summary>
        /// The mask is a fixed constant and no integrity hash is stored beside a value, so unlike
        /// the toolkit a value edited in PlayerPrefs is read back with no tamper check or
        /// alteration event.
        /// </summary>
        private static readonly byte[] Mask = Encoding.UTF8.GetBytes("ObscuredPrefs");

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            int value;
            return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static void SetFloat(string key, float value)
        {
            SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key)
        {
            float value;
            return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(Encode(key), Encode(value));
        }

        public static string GetString(string key)
        {
            string storedKey = Encode(key);
            return PlayerPrefs.HasKey(storedKey) ? Decode(PlayerPrefs.GetString(storedKey)) : "";
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(Encode(key));
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// UTF-8 bytes XOR'ed with Mask, written as hex digits.
        /// </summary>
        private static string Encode(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            StringBuilder builder = new StringBuilder(bytes.Length * 2);
            for (int i = 0; i < bytes.Length; i++)
            {
                builder.Append((bytes[i] ^ Mask[i % Mask.Length]).ToString("x2"));
            }
            return builder.ToString();
        }

        private static string Decode(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) ^ Mask[i % Mask.Length]);
            }
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
