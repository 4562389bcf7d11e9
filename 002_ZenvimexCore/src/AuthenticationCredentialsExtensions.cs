using System;
using System.Security.Cryptography;
using System.Text;
using Phoenix.Core;

namespace Zenvimex.API.Authentication
{
    public static class AuthenticationCredentialsExtensions
    {
        /// <summary>
        /// The password as the sign-in request carries it: the UTF-8 password encrypted with AES
        /// (CBC, PKCS7 padding) under the secret the pre-login request returned, with the given
        /// IV, in Base64. A secret that is not 16, 24 or 32 bytes long is first hashed with
        /// SHA-256 to a 32-byte key.
        /// </summary>
        public static string ToZenvimexAPIEncryptedPassword(this IAuthenticationCredentials credentials, byte[] secretByteKey, byte[] iv)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (secretByteKey == null || secretByteKey.Length == 0)
            {
                throw new ArgumentException("No secret to encrypt the password with", nameof(secretByteKey));
            }

            var key = secretByteKey;
            if (key.Length != 16 && key.Length != 24 && key.Length != 32)
            {
                key = SHA256.HashData(secretByteKey);
            }

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                var plain = Encoding.UTF8.GetBytes(credentials.Password ?? string.Empty);
                var encrypted = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
                return Convert.ToBase64String(encrypted);
            }
        }
    }
}
