using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.API.Authentication
{
    /// <summary>
    /// Reads the headend's authentication and parental answers, and encrypts a password for
    /// sign-in. A missing, failed or unreadable answer gives a failed result, never an exception.
    /// </summary>
    public static class ZenvimexAuthResponseExtensions
    {
        /// <summary>
        /// The form used on a pending renewal request, so its result is marked as a renewal.
        /// </summary>
        public static async Task<IAuthenticationResult> ToZenvimexAuthenticationResult(this Task<HttpResponseMessage> response)
        {
            HttpResponseMessage message = null;
            try
            {
                message = await response;
            }
            catch (Exception)
            {
            }
            return await message.ToZenvimexAuthenticationResult(true);
        }

        public static Task<IAuthenticationResult> ToZenvimexAuthenticationResult(this HttpResponseMessage response)
        {
            return response.ToZenvimexAuthenticationResult(false);
        }

        public static async Task<IAuthenticationResult> ToZenvimexAuthenticationResult(this HttpResponseMessage response, bool isRenewal)
        {
            var root = await ReadRootAsync(response);
            var result = ZenvimexAuthenticationResult.Convert(root, isRenewal);
            if (root == null && response != null && !response.IsSuccessStatusCode)
            {
                result.ErrorMessage = response.ReasonPhrase;
            }
            return result;
        }

        /// <summary>
        /// The pre-login secret: the base64 text of a Secret element, or the whole body. An empty
        /// array when there is none.
        /// </summary>
        public static async Task<byte[]> ToZenvimexAuthResponseSecretByteKeyAsync(this HttpResponseMessage response)
        {
            try
            {
                if (response == null || !response.IsSuccessStatusCode)
                {
                    return new byte[0];
                }
                var body = (await response.Content.ReadAsStringAsync()).Trim();
                if (body.StartsWith("<", StringComparison.Ordinal))
                {
                    var secret = XDocument.Parse(body).Descendants("Secret").FirstOrDefault();
                    body = secret == null ? "" : secret.Value.Trim();
                }
                return string.IsNullOrEmpty(body) ? new byte[0] : Convert.FromBase64String(body);
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// The password encrypted with AES (CBC, PKCS7) under the pre-login secret and the given IV,
        /// as base64. A secret that is not an AES key length is first hashed with SHA-256.
        /// </summary>
        public static string ToZenvimexAPIEncryptedPassword(this IAuthenticationCredentials credentials, byte[] secretKey, byte[] iv)
        {
            var key = secretKey;
            if (key.Length != 16 && key.Length != 24 && key.Length != 32)
            {
                using (var sha = SHA256.Create())
                {
                    key = sha.ComputeHash(secretKey);
                }
            }

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                var plain = Encoding.UTF8.GetBytes(credentials.Password ?? "");
                using (var encryptor = aes.CreateEncryptor())
                {
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
            }
        }

        public static async Task<IResult> ToZenvimexDeviceKickoffResult(this HttpResponseMessage response)
        {
            var root = await ReadRootAsync(response);
            if (root == null)
            {
                return new ZenvimexDeviceKickoffResult();
            }
            return new ZenvimexDeviceKickoffResult().Convert(root, typeof(IZenvimexDeviceKickoffResult), null, CultureInfo.CurrentUICulture);
        }

        public static async Task<IParentalResult> ToParentalResult(this HttpResponseMessage response)
        {
            return ZenvimexParentalResult.Convert(await ReadRootAsync(response));
        }

        /// <summary>The root element of an XML answer; null for no answer, a failure status or bad XML.</summary>
        static async Task<XElement> ReadRootAsync(HttpResponseMessage response)
        {
            try
            {
                if (response == null || !response.IsSuccessStatusCode || response.Content == null)
                {
                    return null;
                }
                var body = await response.Content.ReadAsStringAsync();
                return string.IsNullOrWhiteSpace(body) ? null : XDocument.Parse(body).Root;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
