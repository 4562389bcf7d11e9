using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// What views of an activity ask of it: the fragment on top, and the view that takes Back
    /// before anything else (a player gone full screen).
    /// </summary>
    public interface IPhxActivity
    {
        Fragment CurrentFragment { get; }

        void SetFirstResponder(IPhxResponder responder);

        /// <summary>Clears the first responder if it is <paramref name="responder"/>.</summary>
        void ResignFirstResponder(IPhxResponder responder);
    }

    /// <summary>
    /// A view that handles Back before its activity does.
    /// </summary>
    public interface IPhxResponder
    {
        /// <summary>True when the view used the Back press.</summary>
        bool HandleBack();
    }

    /// <summary>
    /// The platform's activity. Back goes, in order, to the first responder, to the fragment on
    /// top (which may refuse Back or use it), then closes a screen through its view model, so the
    /// navigation service always knows what is open: the top fragment when it is on the back
    /// stack, else the activity's own view model; an activity without a platform view model goes
    /// back as Android does. User interaction is passed on to the top fragment. An activity that
    /// asks no orientation of its own gets its device's (portrait on a handset, landscape
    /// elsewhere); while it generates volume notifications, volume changes and audio becoming
    /// noisy (headphones out) are published as <see cref="VolumeChangeMessage"/>s.
    /// </summary>
    public abstract partial class PhxActivity<T> : MvxAppCompatActivity<T>, IPhxActivity
        where T : class, IMvxViewModel
    {
        /// <summary>How long after a handled click further clicks are ignored.</summary>
        public const long ClickTimeoutMilliseconds = 500;

        private const string VolumeChangedAction = "android.media.VOLUME_CHANGED_ACTION";
        private const string AudioBecomingNoisyAction = "android.media.AUDIO_BECOMING_NOISY";

        private long _lastClick = long.MinValue / 2;
        private IPhxResponder _firstResponder;
        private VolumeReceiver _volumeReceiver;

        protected PhxActivity()
        {
        }

        protected PhxActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>The fragment added last that is shown and is not a dialog; null when there is none.</summary>
        public Fragment TopFragment
        {
            get
            {
                return SupportFragmentManager.Fragments
                    .LastOrDefault(f => !(f is DialogFragment) && f.IsAdded && !f.IsHidden && !f.IsDetached);
            }
        }

        /// <summary>The fragment that shows the activity's current page: the top fragment unless a subclass knows better.</summary>
        public virtual Fragment CurrentFragment
        {
            get { return TopFragment; }
        }

        public void SetFirstResponder(IPhxResponder responder)
        {
            _firstResponder = responder;
        }

        public void ResignFirstResponder(IPhxResponder responder)
        {
            if (ReferenceEquals(_firstResponder, responder))
            {
                _firstResponder = null;
            }
        }

        /// <summary>True when the first responder used the Back press.</summary>
        protected bool CheckFirstResponderBack()
        {
            return _firstResponder != null && _firstResponder.HandleBack();
        }

        /// <summary>True when the current fragment used the Back press.</summary>
        protected bool OnFragmentBackPressed()
        {
            return (CurrentFragment as IPhxFragment)?.OnBackPressed() == true;
        }

        /// <summary>False within <see cref="ClickTimeoutMilliseconds"/> of the last <see cref="ResetClickTimeout"/>.</summary>
        protected bool ClickTimeoutExpired()
        {
            return SystemClock.UptimeMillis() - _lastClick >= ClickTimeoutMilliseconds;
        }

        protected void ResetClickTimeout()
        {
            _lastClick = SystemClock.UptimeMillis();
        }

        protected override void OnCreate(Bundle bundle)
        {
            SetOrientation();
            base.OnCreate(bundle);
        }

        /// <summary>Sets the device's orientation unless one is requested already.</summary>
        protected virtual void SetOrientation()
        {
            if (RequestedOrientation == ScreenOrientation.Unspecified && Mvx.TryResolve(out IPlatformProperties properties))
            {
                RequestedOrientation = properties.DeviceFormFactor == FormFactor.Handset ? ScreenOrientation.SensorPortrait : ScreenOrientation.SensorLandscape;
            }
        }

        protected void StartGeneratingVolumeNotifications()
        {
            if (_volumeReceiver == null)
            {
                _volumeReceiver = new VolumeReceiver(this);
                var filter = new IntentFilter(VolumeChangedAction);
                filter.AddAction(AudioBecomingNoisyAction);
                RegisterReceiver(_volumeReceiver, filter);
            }
        }

        protected void StopGeneratingVolumeNotifications()
        {
            if (_volumeReceiver != null)
            {
                UnregisterReceiver(_volumeReceiver);
                _volumeReceiver = null;
            }
        }

        public override void OnBackPressed()
        {
            if (CheckFirstResponderBack())
            {
                return;
            }

            var fragment = CurrentFragment as IPhxFragment;
            if (fragment != null && (fragment.IsBackDisabled() || fragment.OnBackPressed()))
            {
                return;
            }

            var closing = IsOnBackStack(CurrentFragment) ? ((IPhxFragment)CurrentFragment).ViewModel : ViewModel;
            var phxViewModel = closing as PhxViewModel;
            if (phxViewModel != null)
            {
                phxViewModel.BackCommand.Execute(null);
                return;
            }

            base.OnBackPressed();
        }

        public override void OnUserInteraction()
        {
            base.OnUserInteraction();
            (CurrentFragment as IPhxFragment)?.OnUserInteraction();
        }

        private sealed class VolumeReceiver : BroadcastReceiver
        {
            private readonly object _sender;

            public VolumeReceiver(object sender)
            {
                _sender = sender;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                if (Mvx.TryResolve(out IMvxMessenger messenger))
                {
                    var type = intent.Action == AudioBecomingNoisyAction ? VolumeMessageType.NOISY_AUDIO : VolumeMessageType.VOLUME_SLIDER;
                    messenger.Publish(new VolumeChangeMessage(_sender, type));
                }
            }
        }

        private bool IsOnBackStack(Fragment fragment)
        {
            var manager = fragment?.FragmentManager;
            var count = manager?.BackStackEntryCount ?? 0;
            return fragment is IPhxFragment && count > 0 && manager.GetBackStackEntryAt(count - 1).Name == fragment.Tag;
        }
    }

    /// <summary>
    /// The device's volume changed, or its audio is about to become noisy (headphones taken out).
    /// </summary>
    public class VolumeChangeMessage : MvxMessage
    {
        public VolumeChangeMessage(object sender, VolumeMessageType type)
            : base(sender)
        {
            Type = type;
        }

        public VolumeMessageType Type { get; }
    }
}
