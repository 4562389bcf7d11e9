using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// Turns the app's analytics messages into reports. It is configured once the setup bundle
    /// is known, from the bundle's logging section in whichever form the bundle has.
    /// </summary>
    public partial interface IAnalyticsService
    {
        void SetupWithXMLConfig(XElement config);

        void SetupWithJSONConfig(JToken config);
    }
}
