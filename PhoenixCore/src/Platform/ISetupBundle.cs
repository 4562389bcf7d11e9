using System.Collections.ObjectModel;

namespace Phoenix.Core
{
    /// <summary>
    /// The configuration the app downloads at start-up: menu, on-screen copy and version rules.
    /// </summary>
    public partial interface ISetupBundle
    {
        /// <summary>
        /// True when the bundle could not be loaded and holds the built-in defaults instead.
        /// </summary>
        bool UsingFallback { get; }

        ObservableCollection<MenuItem> MenuItems { get; }

        IAppCopyManager AppCopyManager { get; }

        /// <summary>
        /// The version rules of the bundle: whether this app version must be upgraded.
        /// </summary>
        VersionInfo Version { get; }

        /// <summary>
        /// True once the bundle is out of date and should be fetched again.
        /// </summary>
        bool Expired { get; }

        /// <summary>
        /// Marks the bundle as out of date, so it counts as expired from now on.
        /// </summary>
        void Expire();
    }
}
