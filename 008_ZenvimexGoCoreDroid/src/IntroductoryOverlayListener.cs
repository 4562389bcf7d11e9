using System;
using Android.Gms.Cast.Framework;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Runs OnOverlayDismissedAction when the cast button's introductory overlay is dismissed.
    /// </summary>
    public class IntroductoryOverlayListener : Java.Lang.Object, IIntroductoryOverlayOnOverlayDismissedListener
    {
        public Action OnOverlayDismissedAction { get; set; }

        public void OnOverlayDismissed()
        {
            OnOverlayDismissedAction?.Invoke();
        }
    }
}
