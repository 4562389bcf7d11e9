/*
 * Returns the MD5 digest of a string as hexadecimal text, treating null as the empty string.
 */
using System.Security.Cryptography;

namespace Phoenix.Core.Security
{
    public partial class MD5Hasher : IMD5Hasher
    {
        public string ToHashedHexString(string text)
        {
            using (var md5 = MD5.Create())
            {
                return HexString.From(md5.ComputeHash((text ?? string.Empty).ToBytes()));
            }
        }
    }
}
