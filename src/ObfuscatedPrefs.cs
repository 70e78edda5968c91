using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class ObfuscatedPrefs
{
    [StructLayout(LayoutKind.Explicit)]
    private struct IntLongUnion
    {
        [FieldOffset(0)]
        public long l;

        [FieldOffset(0)]
        public int i0;

        [FieldOffset(4)]
        public int i1;
    };

    [StructLayout(LayoutKind.Explicit)]
    private struct IntUnion
    {
        [FieldOffset(0)]
        public int i;

        [FieldOffset(0)]
        public float f;

        [FieldOffset(0)]
        public uint u;
    };

    public static int GetInt(string key, int returnDefault = 0)
    {
        string encryptedKey = GRHash.GetHash(key);
        // Only the value key is checked; a missing mask entry reads as 0 from PlayerPrefs.GetInt,
        // which leaves the stored number unchanged by the XOR.
        if (!PlayerPrefs.HasKey(encryptedKey))
        {
            return returnDefault;
        }

        string encryptedMaskKey = GRHash.GetHash(key + "_zK");

        int encryptedVal = PlayerPrefs.GetInt(encryptedKey);
        int mask = PlayerPrefs.GetInt(encryptedMaskKey);

        int val = encryptedVal ^ mask;
        
        return val;
    }

    public static void SetInt(string key, int val)
    {
        // A new mask is drawn on every write, so the same value is stored differently each time.
        int mask = UnityEngine.Random.Range(0, 99999999);
        int encryptedVal = val ^ mask;
        
        PlayerPrefs.SetInt(GRHash.GetHash(key), encryptedVal);
        PlayerPrefs.SetInt(GRHash.GetHash(key + "_zK"), mask);
    }

    public static float GetFloat(string key, float returnDefault = 0)
    {
        IntUnion union = new IntUnion();
        union.f = returnDefault;
        // Moves the float through GetInt as its raw bit pattern, with the default's bits as the
        // fallback.
        union.i = GetInt(key, union.i);
		return union.f;
    }
    public static void SetFloat(string key, float val)
    {
        IntUnion union = new IntUnion();
        union.f = val;
        SetInt(key, union.i);
    }

    public static long GetLong(string key, long returnDefault = 0)
    {
        IntLongUnion union = new IntLongUnion();
        union.l = returnDefault;
        // Each half of the long is stored under its own suffixed key with its own mask; a missing
        // half keeps the matching half of returnDefault.
        union.i0 = GetInt(key + "_i0", union.i0);
        union.i1 = GetInt(key + "_i1", union.i1);
		return union.l;
    }
    public static void SetLong(string key, long val)
    {
        IntLongUnion union = new IntLongUnion();
        union.l = val;
        SetInt(key + "_i0", union.i0);
        SetInt(key + "_i1", union.i1);
    }

    public static uint GetUInt(string key, uint returnDefault = 0)
    {
        IntUnion union = new IntUnion();
        union.u = returnDefault;
        union.i = GetInt(key, union.i);
        return union.u;
    }
    public static void SetUInt(string key, uint val)
    {
        IntUnion union = new IntUnion();
        union.u = val;
        SetInt(key, union.i);
    }

    public static string GetString(string key, string returnDefault)
    {
        string encryptedKey = GRHash.GetHash(key);
        string hashedKey = GRHash.GetHash(key + "_hash");

        if (!PlayerPrefs.HasKey(encryptedKey))
        {
            return returnDefault;
        }
        
        string encryptedVal = PlayerPrefs.GetString(encryptedKey);
        string hash = PlayerPrefs.GetString(hashedKey);

        // When the stored hash does not match the hash of the text, this returns an empty string
        // instead of returnDefault.
        if (GRHash.GetHash(encryptedVal) != hash)
        {
            return string.Empty;
        }
        
        return encryptedVal;
    }

    public static void SetString(string key, string val)
    {
        PlayerPrefs.SetString(GRHash.GetHash(key), val);
        PlayerPrefs.SetString(GRHash.GetHash(key + "_hash"), GRHash.GetHash(val));
    }

    public static bool GetBool(string key, bool returnDefault = false)
    {
        return GetInt(key, returnDefault ? 1 : 0) == 1;
    }
    public static void SetBool(string key, bool val)
    {
        SetInt(key, val ? 1 : 0);
    }

    public static DateTime GetDateTime(string key, DateTime returnDefault)
    {
        // Ticks of 0 mean missing, so DateTime.MinValue reads back as returnDefault.
        long ticks = GetLong(key, 0);

        if (ticks == 0)
        {
            return returnDefault;
        }

        return new DateTime(ticks);
    }
    public static void SetDateTime(string key, DateTime val)
    {
        SetLong(key, val.Ticks);
    }

    /// <summary>
    /// Removes the int value entry and its mask entry for exactly this key.
    /// </summary>
    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(GRHash.GetHash(key));
        PlayerPrefs.DeleteKey(GRHash.GetHash(key + "_zK"));
    }
}
