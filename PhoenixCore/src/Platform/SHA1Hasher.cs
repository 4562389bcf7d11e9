/*
 * Returns the SHA-1 digest of a string as hexadecimal text, treating null as the empty string.
 */
using System.Security.Cryptography;

namespace Phoenix.Core.Security
{
    public partial class SHA1Hasher : ISHA1Hasher
    {
        public string ToHashedHexString(string text)
        {
            using (var sha1 = SHA1.Create())
            {
                return HexString.From(sha1.ComputeHash((text ?? string.Empty).ToBytes()));
            }
        }
    }
}
