using System;
using System.Text;

namespace Utils
{
    /// <summary>
    /// Checksums of texts.
    /// </summary>
    public static class Cryptography
    {
        /// <summary>
        /// Gets the SHA-512 of the UTF-8 text as upper case hex.
        /// </summary>
        public static string SHA512(string text)
        {
            return Convert.ToHexString(System.Security.Cryptography.SHA512.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
