using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Phoenix.Core
{
    public static partial class HttpResponseMessageExtensions
    {
        /// <summary>
        /// Parses the response body as an XML document. A missing response or body throws
        /// <see cref="System.ArgumentNullException"/>, and a body that is not XML throws
        /// <see cref="System.Xml.XmlException"/>, so callers handle a failed fetch in one place.
        /// </summary>
        public static async Task<XDocument> ReadToXDocumentAsync(this HttpResponseMessage response)
        {
            if (response == null || response.Content == null)
            {
                throw new System.ArgumentNullException(nameof(response));
            }

            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return XDocument.Parse(text);
        }
    }
}
