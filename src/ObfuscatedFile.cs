/*
 * Keeps a keyed store of ints, longs, floats, uints, bools, dates and strings in memory and writes
 * it to a binary file under Application.persistentDataPath, named by GRHash.GetHash of the given
 * name. Each key is passed through GRHash.GetHash before it reaches a dictionary. Each int is held
 * as the value XORed with a random mask, stored next to that mask. Each logical value also gets a
 * hash entry that the Get methods compare before trusting it. Longs, floats, uints, bools and
 * dates are reduced to ints through the overlay structs. Set calls mark the store dirty so Save
 * writes it, and Get results are cached per plain key until Clear.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class ObfuscatedFile
{
    /// <summary>
    /// Written as the first field of every save.
    /// </summary>
    public int versionNumber;

    protected string _filePath;
    protected string _tempPath;

    /// <summary>
    /// Set by SetIntValue, SetStringValue and Clear; Save writes nothing while it is false.
    /// </summary>
    protected bool _dirty;

    /// <summary>
    /// Decoded values per plain key, filled by Get and Set so repeated reads skip hashing and
    /// unmasking; these are never written to the file.
    /// </summary>
    protected Dictionary<string, int> _loadedInts;
    protected Dictionary<string, long> _loadedLongs;
    protected Dictionary<string, string> _loadedStrings;

    /// <summary>
    /// Keyed by hashed names; one logical int uses two entries here, the masked value and its mask,
    /// and a long uses four.
    /// </summary>
    protected Dictionary<string, int> _intValues;
    protected Dictionary<string, string> _stringValues;
    /// <summary>
    /// Maps GetHash(key + "_deez") to GetHash(text + "_hashington"), where text is the logical
    /// value as a string.
    /// </summary>
    protected Dictionary<string, string> _hashValues;

    /// <summary>
    /// Overlays a long with two ints so it can be stored as two masked int entries; on
    /// little-endian platforms i0 is the low 32 bits and i1 the high.
    /// </summary>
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
    
    /// <summary>
    /// Overlays int, float and uint on the same 32 bits, so floats and uints round-trip bit for bit
    /// through int storage; for example 1.0f travels as the int 1065353216.
    /// </summary>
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

    /// <summary>
    /// Builds the real and temp file paths from hashed names, then loads the file if it exists or
    /// starts with empty dictionaries.
    /// </summary>
    public ObfuscatedFile(string name)
    {
        _loadedInts = new Dictionary<string, int>();
        _loadedLongs = new Dictionary<string, long>();
        _loadedStrings = new Dictionary<string, string>();

        _filePath = Application.persistentDataPath + "/" + GRHash.GetHash(name) + ".txt";
        _tempPath = Application.persistentDataPath + "/" + GRHash.GetHash(name + "_temp") + ".txt";

        FileInfo info = new FileInfo(_filePath);

        if (_filePath != null && info.Exists)
        {
            // Fields must be read in exactly the order Save writes them; a truncated file makes
            // BinaryReader throw, and a repeated key makes Dictionary.Add throw.
            using (BinaryReader reader = new BinaryReader(new FileStream(_filePath, FileMode.Open, FileAccess.Read)))
            {
                int version = reader.ReadInt32();

                // save dated
                long saveTime = reader.ReadInt64();

                int intCount = reader.ReadInt32();
                // Each section starts with its entry count, which is also used as the initial
                // capacity.
                _intValues = new Dictionary<string, int>(intCount);
                for (int i = 0; i < intCount; i++)
                {
                    _intValues.Add(reader.ReadString(), reader.ReadInt32());
                }

                int stringCount = reader.ReadInt32();
                _stringValues = new Dictionary<string, string>(stringCount);
                for (int i = 0; i < stringCount; i++)
                {
                    _stringValues.Add(reader.ReadString(), reader.ReadString());
                }

                int hashCount = reader.ReadInt32();
                _hashValues = new Dictionary<string, string>(hashCount);
                for (int i = 0; i < hashCount; i++)
                {
                    _hashValues.Add(reader.ReadString(), reader.ReadString());
                }
            }
        }
        else
        {
            _intValues = new Dictionary<string, int>();
            _stringValues = new Dictionary<string, string>();
            _hashValues = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Writes the whole store to the temp path first, then deletes the real file and moves the temp
    /// file into its place.
    /// </summary>
    public void Save()
    {
        if (!_dirty)
        {
            return;
        }

        // The flag is cleared before writing, so a Set made after this call marks the store dirty
        // again.
        _dirty = false;

        using (BinaryWriter writer = new BinaryWriter(new FileStream(_tempPath, FileMode.Create, FileAccess.Write)))
        {
            writer.Write(versionNumber);

            // save dated
            writer.Write(DateTime.UtcNow.Ticks);

            // Each section is written as a count followed by key and value pairs, in the same
            // order the constructor reads them.
            writer.Write(_intValues.Count);
            foreach (KeyValuePair<string, int> var in _intValues)
            {
                writer.Write(var.Key);
                writer.Write(var.Value);
            }

            writer.Write(_stringValues.Count);
            foreach (KeyValuePair<string, string> var in _stringValues)
            {
                writer.Write(var.Key);
                writer.Write(var.Value);
            }

            writer.Write(_hashValues.Count);
            foreach (KeyValuePair<string, string> var in _hashValues)
            {
                writer.Write(var.Key);
                writer.Write(var.Value);
            }
        }

        // The existing file is deleted first because FileInfo.MoveTo does not overwrite a
        // destination that already exists.
        FileInfo info = new FileInfo(_filePath);
        if (info.Exists)
        {
            info.Delete();
        }

        FileInfo info2 = new FileInfo(_tempPath);
        info2.MoveTo(_filePath);
    }

    /// <summary>
    /// Deletes the file on disk at once and replaces all six dictionaries; the dirty flag makes the
    /// next Save write a file with three zero counts.
    /// </summary>
    public void Clear()
    {
        _dirty = true;

        FileInfo info = new FileInfo(_filePath);
        if (info.Exists)
        {
            info.Delete();
        }

        _intValues = new Dictionary<string, int>();
        _stringValues = new Dictionary<string, string>();
        _hashValues = new Dictionary<string, string>();

        _loadedInts = new Dictionary<string, int>();
        _loadedLongs = new Dictionary<string, long>();
        _loadedStrings = new Dictionary<string, string>();
    }

    /// <summary>
    /// Returns the cached value if there is one; otherwise a stored value is kept only when its
    /// hash entry matches. A missing or mismatched value yields returnDefault, and that result is
    /// cached too, so later calls return it without reading again.
    /// </summary>
    public string GetString(string key, string returnDefault)
    {
        if (_loadedStrings.ContainsKey(key))
        {
            return _loadedStrings[key];
        }

        string stringValue = GetStringValue(key, returnDefault);

        // A value equal to returnDefault skips the hash check, because a missing entry also comes
        // back as the default.
        if (stringValue != returnDefault && !CheckHashValue(key, stringValue))
        {
            stringValue = returnDefault;
        }

        _loadedStrings.Add(key, stringValue);

        return stringValue;
    }
    /// <summary>
    /// Returns early only when the cache already holds this exact value; a key never read before is
    /// always rewritten, along with its hash.
    /// </summary>
    public void SetString(string key, string val)
    {
        bool hadVal = _loadedStrings.ContainsKey(key);

        if (hadVal && _loadedStrings[key] == val)
        {
            return;
        }

        SetStringValue(key, val);
        SetHashValue(key, val);

        if (hadVal)
        {
            _loadedStrings[key] = val;
        }
        else
        {
            _loadedStrings.Add(key, val);
        }
    }
    
    /// <summary>
    /// Uses the same flow as GetString; the hash is checked against the decimal text of the int, so
    /// 42 is checked as "42".
    /// </summary>
    public int GetInt(string key, int returnDefault = 0)
    {
        if (_loadedInts.ContainsKey(key))
        {
            return _loadedInts[key];
        }
        
        int intValue = GetIntValue(key, returnDefault);
        
        // A value without a hash entry, or with a different one, falls back to returnDefault.
        if (intValue != returnDefault && !CheckHashValue(key, intValue.ToString()))
        {
            intValue = returnDefault;
        }
        
        _loadedInts.Add(key, intValue);
        
        return intValue;
    }
    public void SetInt(string key, int val)
    {
        bool hadVal = _loadedInts.ContainsKey(key);

        if (hadVal && _loadedInts[key] == val)
        {
            return;
        }

        SetIntValue(key, val);
        SetHashValue(key, val.ToString());

        if (hadVal)
        {
            _loadedInts[key] = val;
        }
        else
        {
            _loadedInts.Add(key, val);
        }
    }

    /// <summary>
    /// Seeding the overlay with returnDefault means a missing half keeps the matching half of the
    /// default. The hash is checked under the plain key against the long's decimal text.
    /// </summary>
    public long GetLong(string key, long returnDefault = 0)
    {
        if (_loadedLongs.ContainsKey(key))
        {
            return _loadedLongs[key];
        }

        IntLongUnion union = new IntLongUnion();
        union.l = returnDefault;
        union.i0 = GetIntValue(key + "_i0", union.i0);
        union.i1 = GetIntValue(key + "_i1", union.i1);

        long longValue = union.l;

        if (longValue != returnDefault && !CheckHashValue(key, longValue.ToString()))
        {
            longValue = returnDefault;
        }

        _loadedLongs.Add(key, longValue);
        
        return longValue;
    }
    /// <summary>
    /// Each half gets its own mask, and the hash is stored under the plain key, which matches what
    /// GetLong checks.
    /// </summary>
    public void SetLong(string key, long val)
    {
        bool hadVal = _loadedLongs.ContainsKey(key);

        if (hadVal && _loadedLongs[key] == val)
        {
            return;
        }

        IntLongUnion union = new IntLongUnion();
        union.l = val;
        SetIntValue(key + "_i0", union.i0);
        SetIntValue(key + "_i1", union.i1);
        SetHashValue(key, val.ToString());

        if (hadVal)
        {
            _loadedLongs[key] = val;
        }
        else
        {
            _loadedLongs.Add(key, val);
        }
    }

    /// <summary>
    /// The default's bit pattern is passed as the int default, so the value shares the GetInt cache
    /// and hash check under the same key.
    /// </summary>
    public float GetFloat(string key, float returnDefault = 0)
    {
        IntUnion union = new IntUnion();
        union.f = returnDefault;
        union.i = GetInt(key, union.i);
        return union.f;
    }
    public void SetFloat(string key, float val)
    {
        IntUnion union = new IntUnion();
        union.f = val;
        SetInt(key, union.i);
    }

    public uint GetUInt(string key, uint returnDefault = 0)
    {
        IntUnion union = new IntUnion();
        union.u = returnDefault;
        union.i = GetInt(key, union.i);
        return union.u;
    }
    public void SetUInt(string key, uint val)
    {
        IntUnion union = new IntUnion();
        union.u = val;
        SetInt(key, union.i);
    }
    
    /// <summary>
    /// Any stored int other than 1 reads as false.
    /// </summary>
    public bool GetBool(string key, bool returnDefault = false)
    {
        return GetInt(key, returnDefault ? 1 : 0) == 1;
    }
    public void SetBool(string key, bool val)
    {
        SetInt(key, val ? 1 : 0);
    }
    
    /// <summary>
    /// Ticks of 0 are read as missing, so DateTime.MinValue cannot be stored and read back. Only
    /// ticks are kept, so the result has DateTimeKind.Unspecified.
    /// </summary>
    public DateTime GetDateTime(string key, DateTime returnDefault)
    {
        long ticks = GetLong(key, 0);

        if (ticks == 0)
        {
            return returnDefault;
        }

        return new DateTime(ticks);
    }
    public void SetDateTime(string key, DateTime val)
    {
        SetLong(key, val.Ticks);
    }
    
    /// <summary>
    /// Both the masked entry and the mask entry must exist. XOR undoes the mask: stored 6 with mask
    /// 3 gives 5.
    /// </summary>
    protected int GetIntValue(string key, int returnDefault)
    {
        string encryptedKey = GRHash.GetHash(key);
        if (!_intValues.ContainsKey(encryptedKey))
        {
            return returnDefault;
        }
        
        string encryptedMask = GRHash.GetHash(key + "_zK");
        if (!_intValues.ContainsKey(encryptedMask))
        {
            return returnDefault;
        }
        
        int encryptedVal = _intValues[encryptedKey];
        int mask = _intValues[encryptedMask];
        
        return encryptedVal ^ mask;
    }
    
    /// <summary>
    /// Draws a new mask on every write, in the range 0 to 99999998 because the upper bound of the
    /// int overload is exclusive. Writing the same value twice therefore stores different numbers,
    /// and both entries are always replaced together.
    /// </summary>
    protected void SetIntValue(string key, int val)
    {
        string encryptedKey = GRHash.GetHash(key);
        string encryptedMask = GRHash.GetHash(key + "_zK");
        
        int mask = UnityEngine.Random.Range(0, 99999999);
        int encryptedVal = val ^ mask;
        
        if (_intValues.ContainsKey(encryptedKey))
        {
            _intValues[encryptedKey] = encryptedVal;
        }
        else
        {
            _intValues.Add(encryptedKey, encryptedVal);
        }
        
        if (_intValues.ContainsKey(encryptedMask))
        {
            _intValues[encryptedMask] = mask;
        }
        else
        {
            _intValues.Add(encryptedMask, mask);
        }

        _dirty = true;
    }

    protected string GetStringValue(string key, string returnDefault)
    {
        string encryptedKey = GRHash.GetHash(key);

        if (!_stringValues.ContainsKey(encryptedKey))
        {
            return returnDefault;
        }

        return _stringValues[encryptedKey];
    }

    protected void SetStringValue(string key, string val)
    {
        string encryptedKey = GRHash.GetHash(key);

        if (_stringValues.ContainsKey(encryptedKey))
        {
            _stringValues[encryptedKey] = val;
        }
        else
        {
            _stringValues.Add(encryptedKey, val);
        }

        _dirty = true;
    }

    /// <summary>
    /// Does not set _dirty itself; each caller pairs it with SetIntValue or SetStringValue, which
    /// do.
    /// </summary>
    protected void SetHashValue(string key, string val)
    {
        string encryptedKey = GRHash.GetHash(key + "_deez");

        if (_hashValues.ContainsKey(encryptedKey))
        {
            _hashValues[encryptedKey] = GRHash.GetHash(val + "_hashington");
        }
        else
        {
            _hashValues.Add(encryptedKey, GRHash.GetHash(val + "_hashington"));
        }
    }

    /// <summary>
    /// Returns false when there is no hash entry, so a value written without one reads as the
    /// default.
    /// </summary>
    protected bool CheckHashValue(string key, string val)
    {
        string encryptedKey = GRHash.GetHash(key + "_deez");

        if (!_hashValues.ContainsKey(encryptedKey))
        {
            return false;
        }

        if (GRHash.GetHash(val + "_hashington") != _hashValues[encryptedKey])
        {
            return false;
        }

        return true;
    }
}
