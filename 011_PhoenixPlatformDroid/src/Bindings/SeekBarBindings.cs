/*
 * Two MvvmCross target bindings for an Android SeekBar, each choosing its behaviour from the
 * binding name it is built with. The position binding records whether a drag is in progress, so
 * that values from the source don't move the thumb under the user's finger. The touch-tracking
 * binding listens to only one touch event and runs whichever command was last bound. Both detach
 * their handlers from the bar when disposed.
 */
using System;
using System.Windows.Input;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Droid.Target;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A seek bar's position. "SeekBarProgress" (one-way) moves the bar to the bound value, except
    /// while the user drags it; "SeekBarUserProgress" (two-way) also sends the positions the user
    /// drags it to back to the source.
    /// </summary>
    public class AndroidSeekBarBinding : MvxAndroidTargetBinding<SeekBar, int>
    {
        public const string UserProgressName = "SeekBarUserProgress";

        private readonly bool _userProgress;
        private bool _tracking;

        public AndroidSeekBarBinding(SeekBar target, string bindingName)
            : base(target)
        {
            // Any name other than UserProgressName, such as "SeekBarProgress", gives the one-way
            // behaviour.
            _userProgress = bindingName == UserProgressName;
            target.StartTrackingTouch += OnStartTrackingTouch;
            target.StopTrackingTouch += OnStopTrackingTouch;
            target.ProgressChanged += OnProgressChanged;
        }

        /// <summary>
        /// With the one-way mode, positions the user drags to are never pushed back to the source.
        /// </summary>
        public override MvxBindingMode DefaultMode => _userProgress ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        protected override void SetValueImpl(SeekBar target, int value)
        {
            // During a drag, source updates are dropped rather than queued. The bar keeps the
            // user's position until the next update that arrives after release.
            if (!_tracking)
            {
                target.Progress = value;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target != null)
            {
                Target.StartTrackingTouch -= OnStartTrackingTouch;
                Target.StopTrackingTouch -= OnStopTrackingTouch;
                Target.ProgressChanged -= OnProgressChanged;
            }

            base.Dispose(isDisposing);
        }

        private void OnStartTrackingTouch(object sender, SeekBar.StartTrackingTouchEventArgs e)
        {
            _tracking = true;
        }

        private void OnStopTrackingTouch(object sender, SeekBar.StopTrackingTouchEventArgs e)
        {
            _tracking = false;
        }

        private void OnProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // FromUser filters out programmatic changes, including those from SetValueImpl, so a
            // value set from the source is not echoed back.
            if (_userProgress && e.FromUser)
            {
                FireValueChanged(e.Progress);
            }
        }
    }

    /// <summary>
    /// The user's touch on a seek bar: "SeekBarStartTouchTracking" runs the bound command when a drag
    /// starts, "SeekBarEndTouchTracking" when it ends, each with the bar's position then.
    /// </summary>
    public class AndroidSeekBarTouchTrackingBinding : MvxAndroidTargetBinding<SeekBar, ICommand>
    {
        public const string StartName = "SeekBarStartTouchTracking";

        private readonly bool _start;
        private ICommand _command;

        public AndroidSeekBarTouchTrackingBinding(SeekBar target, string bindingName)
            : base(target)
        {
            // Any name other than StartName is treated as the end-of-drag binding.
            _start = bindingName == StartName;
            if (_start)
            {
                target.StartTrackingTouch += OnStartTrackingTouch;
            }
            else
            {
                target.StopTrackingTouch += OnStopTrackingTouch;
            }
        }

        protected override void SetValueImpl(SeekBar target, ICommand value)
        {
            _command = value;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target != null)
            {
                Target.StartTrackingTouch -= OnStartTrackingTouch;
                Target.StopTrackingTouch -= OnStopTrackingTouch;
            }

            base.Dispose(isDisposing);
        }

        private void OnStartTrackingTouch(object sender, SeekBar.StartTrackingTouchEventArgs e)
        {
            // The position is read from the bar at the moment of the event, and the same value
            // goes to both CanExecute and Execute.
            Run(e.SeekBar.Progress);
        }

        private void OnStopTrackingTouch(object sender, SeekBar.StopTrackingTouchEventArgs e)
        {
            Run(e.SeekBar.Progress);
        }

        private void Run(int progress)
        {
            // If no command is bound or CanExecute refuses, the touch is ignored.
            if (_command != null && _command.CanExecute(progress))
            {
                _command.Execute(progress);
            }
        }
    }
}
