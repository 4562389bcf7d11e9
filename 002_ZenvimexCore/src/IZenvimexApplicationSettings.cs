using System.Threading.Tasks;
using OBSAFEN.Core;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The app's settings (implemented by ZenvimexApplicationSettings): the platform settings plus
    /// the playback preferences of this app.
    /// </summary>
    public partial interface IZenvimexApplicationSettings : IApplicationSettings
    {
        bool ClosedCaptionsPreference { get; set; }
        MELVOTRASoundQuality SoundQualityPreference { get; set; }

        VideoQuality VideoQualityForConnectionType(ConnectionType connectionType);
        /// <summary>Sets the quality for every connection type.</summary>
        void SetVideoQuality(VideoQuality quality);

        Task PersistAsync();
    }
}
