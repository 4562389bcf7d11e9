using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// What the app knows about itself: its name, version, product and the server site ids it
    /// asks for content with. Each app registers its own implementation.
    /// </summary>
    public partial interface IApplicationProperties
    {
        /// <summary>
        /// The name shown to the user, such as "Zenvimex Go".
        /// </summary>
        string AppName { get; }

        /// <summary>
        /// The product code sent to the server as appID, such as "GO2".
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// The product name used in reports and feedback.
        /// </summary>
        string ReportableProductName { get; }

        ProductType ProductType { get; }

        string Version { get; }

        /// <summary>
        /// The server site that holds on-demand content.
        /// </summary>
        string VODSiteID { get; }

        /// <summary>
        /// The server site that holds live channels.
        /// </summary>
        string LiveSiteID { get; }

        /// <summary>
        /// Whether the app can start and play downloads without a network.
        /// </summary>
        bool SupportsOffline { get; }

        /// <summary>
        /// The keys of the sibling apps installed on the device, such as "go" or "kids".
        /// </summary>
        Task<List<string>> InstalledLinkedAppIds();
    }
}
