/*
 * Returns the MD5 digest of a string's UTF-8 bytes as 32 lowercase hex characters; each byte
 * becomes two digits, padded so that byte 10 gives 0a rather than a.
 */
using System.Text;
using System.Security.Cryptography;

public class GRHash
{
   protected static MD5 md5;

   public GRHash()
   {
   }

   public static string GetHash(string str)
   {
      UTF8Encoding encoder = new UTF8Encoding();
      byte[] data = encoder.GetBytes(str);
      MD5CryptoServiceProvider sha = new MD5CryptoServiceProvider();

      byte[] sha1 = sha.ComputeHash(data);
      string ans = string.Empty;
      for (int i = 0; i < sha1.Length; i++)
      {
         ans += System.Convert.ToString(sha1[i], 16).PadLeft(2, '0');
      }

      return ans.PadLeft(32, '0');
   }
}
