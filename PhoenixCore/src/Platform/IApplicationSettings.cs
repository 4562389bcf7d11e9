using System;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// The user's and the app's persisted settings. Changes are kept in memory until
    /// <see cref="PersistAsync"/> writes them; <see cref="ReloadAsync"/> reads them back.
    /// </summary>
    public partial interface IApplicationSettings
    {
        /// <summary>
        /// When the current run of the app started.
        /// </summary>
        DateTime LaunchTime { get; }

        /// <summary>
        /// When the app was first started on this device.
        /// </summary>
        DateTime FirstRun { get; set; }

        /// <summary>
        /// The app version that last ran, so an upgrade can be noticed.
        /// </summary>
        string LastInstalledVersion { get; set; }

        DateTime LastDayUsed { get; set; }

        bool ClosedCaptionsPreference { get; set; }

        bool SuggestionsBasedOnViewing { get; set; }

        bool ShowProgramsInPackageOnly { get; set; }

        /// <summary>
        /// The video quality the user chose for the given kind of network.
        /// </summary>
        VideoQuality VideoQualityForConnectionType(ConnectionType connectionType);

        /// <summary>
        /// Uses one quality on every kind of network.
        /// </summary>
        void SetVideoQuality(VideoQuality quality);

        Task ReloadAsync();

        Task PersistAsync();
    }
}
