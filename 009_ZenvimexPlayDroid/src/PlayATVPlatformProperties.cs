/*
 * Platform properties for a device that reports UHD playback as its only device flag and
 * MEDIAPLAYER as its device class.
 */
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class PlayATVPlatformProperties : PhxDroidPlatformProperties
    {
        public override DeviceFlags DeviceFlags
        {
            get { return DeviceFlags.CanPlaybackUHD; }
        }

        public override string DeviceClass
        {
            get { return "MEDIAPLAYER"; }
        }
    }
}
