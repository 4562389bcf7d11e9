using Android.Content;
using Android.Gms.Cast.Framework;
using Android.Gms.Cast.Framework.Media;
using Java.Lang;
using Android.App;
using Android.Support.V7.Media;
using Android.Runtime;
using System.Collections.Generic;

namespace Zenvimex.Go.Core.Droid
{
	/// <summary>
	/// The registered Java name is what the manifest metadata must point to for the Cast framework
	/// to find this provider.
	/// </summary>
	[Register("Zenvimex.Go.Core.Droid.GoCastOptionsProvider")]
	public class GoCastOptionsProvider : Java.Lang.Object, IOptionsProvider
	{
        public IList<SessionProvider> GetAdditionalSessionProviders(Context p0)
		{    
			// Null means no extra session providers beyond the default cast one.
			return null;
		}

		public CastOptions GetCastOptions(Context p0)
		{
		    // The class name string must match the Name on CastExpandedControllerActivity, or
		    // notification taps cannot open it.
		    var notificationOptions = new NotificationOptions.Builder()
		           .SetTargetActivityClassName("zenvimex.go.core.droid.CastExpandedControllerActivity")// change target activity to call for when button tapped
		           .SetStopLiveStreamDrawableResId(Resource.Drawable.cast_ic_notification_pause) // set the custom resource for the stop button on the chromecast notification bar when casting a LIVE asset
		           .Build();

			var mediaOptions = new CastMediaOptions.Builder()
			    .SetNotificationOptions(notificationOptions)
				.SetExpandedControllerActivityClassName("zenvimex.go.core.droid.CastExpandedControllerActivity")//enables deep linking from controller back to our expanded controller activity
				.Build();
			
			
			// Reconnection is enabled and ending a session leaves the receiver app running, so a
			// later sender can resume it.
			CastOptions castOptions = new CastOptions.Builder()
			    .SetReceiverApplicationId(Zenvimex.Core.GoCastConfig.ReceiverApplicationId())
				.SetCastMediaOptions(mediaOptions)
				.SetEnableReconnectionService(true)
				.SetStopReceiverApplicationWhenEndingSession(false)
				.Build();
			
			return castOptions;
		}
	}
}
