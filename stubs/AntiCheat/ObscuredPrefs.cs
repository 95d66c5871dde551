// Stand-in for Code Stage's Anti-Cheat Toolkit ObscuredPrefs: keys and typed values are XOR-encoded, hex-written into UnityEngine.PlayerPrefs.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string Secret = "orbit-guard";

        public static void SetInt(string key, int value) => Write(key, "i", value.ToString(CultureInfo.InvariantCulture));
        public static void SetBool(string key, bool value) => Write(key, "b", value ? "1" : "0");
        public static void SetString(string key, string value) => Write(key, "s", value ?? "");

        public static int GetInt(string key, int defaultValue = 0)
        {
            string raw = Read(key, "i");
            return raw != null && int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            string raw = Read(key, "b");
            return raw == null ? defaultValue : raw == "1";
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Read(key, "s") ?? defaultValue;
        }

        public static void DeleteAll() => PlayerPrefs.DeleteAll();
        public static void Save() => PlayerPrefs.Save();

        private static string StoredKey(string key) => Encode(key, "");

        private static void Write(string key, string type, string raw)
        {
            PlayerPrefs.SetString(StoredKey(key), Encode(type + ":" + raw, key));
        }

        private static string Read(string key, string type)
        {
            string stored = StoredKey(key);
            if (!PlayerPrefs.HasKey(stored))
            {
                return null;
            }
            string text = Decode(PlayerPrefs.GetString(stored), key);
            return text != null && text.StartsWith(type + ":", StringComparison.Ordinal) ? text.Substring(type.Length + 1) : null;
        }

        private static byte[] Mask(byte[] data, string salt)
        {
            byte[] mask = Encoding.UTF8.GetBytes(Secret + salt);
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= mask[i % mask.Length];
            }
            return data;
        }

        private static string Encode(string text, string salt) => Convert.ToHexString(Mask(Encoding.UTF8.GetBytes(text), salt));

        private static string Decode(string text, string salt)
        {
            try
            {
                return Encoding.UTF8.GetString(Mask(Convert.FromHexString(text), salt));
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
