// Stand-in for Code Stage's Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredLong, ObscuredPrefs.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    // Keeps the value XOR-ed with a random key, so it is never in memory as plain.
    public struct ObscuredLong
    {
        long m_key;
        long m_hidden;

        ObscuredLong(long value)
        {
            m_key = BitConverter.ToInt64(RandomNumberGenerator.GetBytes(8));
            m_hidden = value ^ m_key;
        }

        public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
        public static implicit operator long(ObscuredLong value) { return value.m_hidden ^ value.m_key; }
        public override string ToString() { return ((long)this).ToString(); }
    }

    // PlayerPrefs with the key and the value obscured (XOR with a crypto key, base64).
    public static class ObscuredPrefs
    {
        const string CryptoKey = "e806f6";

        static string Xor(string text, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(text), k = Encoding.UTF8.GetBytes(key);
            for (int i = 0; i < data.Length; i++) data[i] ^= k[i % k.Length];
            return Convert.ToBase64String(data);
        }

        static string Unxor(string text, string key)
        {
            try
            {
                byte[] data = Convert.FromBase64String(text), k = Encoding.UTF8.GetBytes(key);
                for (int i = 0; i < data.Length; i++) data[i] ^= k[i % k.Length];
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException) { return null; }
        }

        static void Set(string key, string value) { PlayerPrefs.SetString(Xor(key, CryptoKey), Xor(value, key + CryptoKey)); }

        static string Get(string key)
        {
            string hashed = Xor(key, CryptoKey);
            return PlayerPrefs.HasKey(hashed) ? Unxor(PlayerPrefs.GetString(hashed), key + CryptoKey) : null;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(Get(key), out int v) ? v : defaultValue; }
        public static void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }
        public static bool GetBool(string key, bool defaultValue = false) { return GetInt(key, defaultValue ? 1 : 0) == 1; }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
