/*
 * Returns the lowercase hexadecimal MD5 digest of a string's UTF-8 bytes.
 */
using System;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

[NotRenamed]
[NotConverted]
public static class MD5Wrapper
{
#region Function

    [NotRenamed]
    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two hex digits, so 0x0a gives "0a" and 16 bytes give 32
            // characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
	#endregion
}
