using ChromecastLibrary;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Cast extensions.
    /// </summary>
	public static class CastExtensions
	{

		/// <summary>
		/// Is connected or connecting
		/// </summary>
		/// <param name="castService">Cast service.</param>
		public static bool IsConnectedOrConnecting(this ICastService castService)
		{
			// Returns true only while the device has WiFi or cellular and the cast session is
			// connected or connecting. Any other network type returns false whatever the cast
			// state is.
			IPlatformProperties platformProperties = Mvx.Resolve<IPlatformProperties>();
			return (platformProperties.ConnectionType == ConnectionType.WIFI || platformProperties.ConnectionType == ConnectionType.CELLULAR) &&
				((castService.CastState == PCLCastState.Connected) || 
					(castService.CastState == PCLCastState.Connecting));
		}

		/// <summary>
		/// Checks if casting is currently active on ICast service.
		/// </summary>
		/// <returns><c>true</c> if casting is currently active on ICast service; otherwise, <c>false</c>.</returns>
		/// <param name="castService">Cast service.</param>
		public static bool IsCastingActive(this  ICastService castService)
		{
			bool		retVal	= false;

			// Only statuses with media loaded, starting, playing, paused or transferred count as
			// active. Errored, not connected and any unlisted status count as inactive.
			switch (castService.Status)
			{
				case CastStatus.MediaLoaded :
				case CastStatus.MediaPaused :
				case CastStatus.MediaPlaying :
				case CastStatus.MediaStarting :
				case CastStatus.MediaTransferred :
					retVal 	= true;
					break;
				
				case CastStatus.MediaErrored :
				case CastStatus.NotConnected :
				default:
					retVal	= false;
					break;
			}
			return retVal;
		}

	}
}
