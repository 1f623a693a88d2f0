/*
 * Hashes text with MD5 and writes the digest as hex; a fresh MD5 object is created for each call
 * and disposed when the using block ends.
 */
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Framework.Util
{
    public static class MD5Tool
    {
        /// <summary>
        /// The lower-case hex MD5 of the text's UTF-8 bytes.
        /// </summary>
        public static string CalculateMD5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    // x2 writes each byte as two lower-case hex digits, keeping leading zeros, so
                    // the 16-byte digest always becomes 32 characters.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
