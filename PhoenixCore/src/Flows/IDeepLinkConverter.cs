using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// Converts deep links into navigation routes by the rules of the setup bundle.
    /// </summary>
    public partial interface IDeepLinkConverter
    {
        /// <summary>
        /// The route used when a link matches no rule.
        /// </summary>
        string DefaultPath { get; }

        Task<DeepLinkParsingResult> DeeplinkToNavPath(string deeplink);

        void SetupWithXMLConfig(XElement config);

        void SetupWithJSONConfig(JToken config);
    }
}
