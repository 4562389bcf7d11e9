using Android.Content;
using Android.Content.PM;
using Android.Views;
using System.Windows.Input;

namespace Zenvimex.Go.Core.Droid
{
    public class PassivePlayerWindowOrientationListener : OrientationEventListener
	{
		private ScreenOrientation _currentOrientation;
		private long _lastOrientationChangeTime = 0;
		private const long OrientationChangeThrottleTimeoutMS = 1000;
        
		/// <summary>
		/// Handler to notify changes to orientation
		/// </summary>
		public ICommand OrientationChangedCommand { get; set; }
		/// <summary>
		/// The current orientation angle in degrees (0 - 360)
		/// </summary>
		public int OrientationAngle { get; private set; }

		public PassivePlayerWindowOrientationListener(Context ctx) : base((ctx))
		{
			// Matches neither state, so the first reading that passes the throttle always fires.
			_currentOrientation = (ScreenOrientation)(-1);
        }

        public override void OnOrientationChanged(int orientation)
        {
			OrientationAngle = orientation;

			// don't process the new orientation until the throttle timeout has elapsed since the last change
			if ((Java.Lang.JavaSystem.CurrentTimeMillis() - _lastOrientationChangeTime) < OrientationChangeThrottleTimeoutMS)
			{
				return;
			}

			// Angles from 46 to 315 count as landscape; readings of 45 or below or above 315 count
			// as portrait.
			if (orientation > 45 && orientation <= 315
				&& _currentOrientation != ScreenOrientation.SensorLandscape) //we don't want to trigger more than once for any given orientation
			{
				_currentOrientation = ScreenOrientation.SensorLandscape;
				TriggerOrientationChangedCommand(Zenvimex.Core.PlayerWindowedStateRequest.PassiveFullscreen());
			}
			else if (orientation >= 0 && (orientation <= 45 || orientation > 315)
				&& _currentOrientation != ScreenOrientation.Portrait) // we don't want to trigger more than once for any given orientation
			{
				_currentOrientation = ScreenOrientation.Portrait;
				TriggerOrientationChangedCommand(Zenvimex.Core.PlayerWindowedStateRequest.PassiveEmbedded());
			}
		}

		void TriggerOrientationChangedCommand(Zenvimex.Core.PlayerWindowedStateRequest request) {
			if(OrientationChangedCommand != null && OrientationChangedCommand.CanExecute(null))
			{
				// The throttle restarts only when the command really runs, although the stored
				// orientation changes either way.
				_lastOrientationChangeTime = Java.Lang.JavaSystem.CurrentTimeMillis();
				OrientationChangedCommand.Execute(request);
			}
		}

    }
}
