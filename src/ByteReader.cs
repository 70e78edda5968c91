/*
 * Reads values in order from a byte array, advancing a cursor by each value's size. Multi-byte
 * values go through BitConverter, so they use the machine's byte order. Reads do not check the
 * cursor first; reading past the end throws from the array access or BitConverter.
 */
using UnityEngine;
using System;
using System.IO;

public class ByteReader
{
    protected byte[] _bytes;
    protected int _position;

    public ByteReader()
    {
        _bytes = null;
        _position = 0;
    }

    public ByteReader(byte[] data)
    {
        _bytes = data;
        _position = 0;
    }

    public byte[] bytes
    {
        get
        {
            return _bytes;
        }
        set
        {
            // Assigning new data also rewinds the cursor to 0.
            _bytes = value;
            _position = 0;
        }
    }

    public int length
    {
        get
        {
            return _bytes.Length;
        }
    }

    public int position
    {
        get
        {
            return _position;
        }
    }

    /// <summary>
    /// Valid targets are 0 to length-1; an out-of-range target logs a warning and leaves the cursor
    /// where it was. With length 10 and the cursor at 4, Seek(3, Current) gives 7, while Seek(6,
    /// Current) stays at 4.
    /// </summary>
    public void Seek(int amount, SeekOrigin origin)
    {
        if (_bytes.Length == 0)
        {
            return;
        }

        int start = _position;
        if (origin == SeekOrigin.Begin)
        {
            start = 0;
        }
        else if (origin == SeekOrigin.End)
        {
            // End means the last byte, so Seek(0, End) lands on it and Seek(-1, End) lands one
            // before it.
            start = _bytes.Length - 1;
        }
        int desired = start + amount;
        if (desired >= _bytes.Length || desired < 0)
        {
            Debug.LogWarning("Seek is out of range, aborted!");
            return;
        }
        _position = desired;
    }

    public byte ReadByte()
    {
        byte val = _bytes[_position];
        ++_position;
        return val;
    }

    public sbyte ReadSByte()
    {
        // Subtracts 128 from the byte: 0 gives -128, 128 gives 0, 200 gives 72 and 255 gives 127,
        // unlike a two's-complement cast where 200 would be -56.
        sbyte val = (sbyte)(_bytes[_position] - sbyte.MaxValue - 1);
        ++_position;
        return val;
    }

    public Int16 ReadInt16()
    {
        short val = BitConverter.ToInt16(_bytes, _position);
        _position += 2;
        return val;
    }

    public Int32 ReadInt32()
    {
        int val = BitConverter.ToInt32(_bytes, _position);
        _position += 4;
        return val;
    }

    public Int64 ReadInt64()
    {
        long val = BitConverter.ToInt64(_bytes, _position);
        _position += 8;
        return val;
    }

    public UInt16 ReadUInt16()
    {
        UInt16 val = BitConverter.ToUInt16(_bytes, _position);
        _position += 2;
        return val;
    }

    public UInt32 ReadUInt32()
    {
        UInt32 val = BitConverter.ToUInt32(_bytes, _position);
        _position += 4;
        return val;
    }

    public UInt64 ReadUInt64()
    {
        UInt64 val = BitConverter.ToUInt64(_bytes, _position);
        _position += 8;
        return val;
    }

    public bool ReadBool()
    {
        // Any non-zero byte reads as true.
        bool val = BitConverter.ToBoolean(_bytes, _position);
        ++_position;
        return val;
    }

    public float ReadSingle()
    {
        float val = BitConverter.ToSingle(_bytes, _position);
        _position += 4;
        return val;
    }

    public double ReadDouble()
    {
        double val = BitConverter.ToDouble(_bytes, _position);
        _position += 8;
        return val;
    }
}
