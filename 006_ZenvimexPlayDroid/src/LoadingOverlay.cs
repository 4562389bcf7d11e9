/*
 * Overlay layout that places a 100×100 spinner image at its center and turns it with a
 * TimeAnimator. The spinner runs only while the overlay is attached, visible and not fully
 * transparent. Visibility, Alpha, attach and detach events and the host's pause and resume calls
 * all pass through StartAnimation and StopAnimation. The _isRunning flag keeps those calls from
 * restarting or stopping the animator twice.
 */
using System;

using Android.Animation;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Content;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.LoadingOverlay")]
    public class LoadingOverlay : RelativeLayout, TimeAnimator.ITimeListener
    {
        TimeAnimator _animator = new TimeAnimator();
        ImageView _spinner;
        bool _isRunning;
        

        /// <summary>
        /// This constructor does not build the spinner. The Visibility setter builds it later if it
        /// is still missing.
        /// </summary>
        public LoadingOverlay(IntPtr ptr, JniHandleOwnership handle) : base(ptr, handle) 
        {
        }

        public LoadingOverlay(Context context) : base(context)
        {
            Initialize(context);
        }

        public LoadingOverlay(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public LoadingOverlay(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// The null check makes this method run only once, however many constructors or setters
        /// call it.
        /// </summary>
        void Initialize(Context context)
        {
            if (_spinner == null)
            {
                _animator.SetTimeListener(this);
                _spinner = new ImageView(context);
                _spinner.SetImageResource (Resource.Drawable.spinner);
                var layoutParams = new RelativeLayout.LayoutParams(100, 100);
                layoutParams.AddRule(LayoutRules.CenterInParent, 1);
                AddView(_spinner, layoutParams);
                StartAnimation();
            }
        }

        public void OnPause()
        {
            StopAnimation();
        }

        public void OnResume()
        {
            StartAnimation();
        }

        void StartAnimation ()
        {
            // End runs before Start so the animator begins a fresh run from zero. All four
            // conditions must hold, so a hidden or fully transparent overlay never starts
            // spinning.
            if (! _isRunning && _spinner != null && Visibility == Android.Views.ViewStates.Visible && Alpha > 0)
            {
                _animator.End();
                _animator.Start();
                _isRunning = true;
            }
        }

        void StopAnimation ()
        {
            if (_isRunning && _spinner != null)
            {
                _animator.End();
                _isRunning = false;
            }
        }     

        /// <summary>
        /// The spinner turns 360 degrees per second of elapsed time. For example, a 16 ms frame
        /// adds 16/1000×360 = 5.76 degrees.
        /// </summary>
        public void OnTimeUpdate (TimeAnimator animation, long totalTime, long deltaTime)
        {
            _spinner.Rotation += (deltaTime / 1000f * 360);
        } 

        protected override void OnAttachedToWindow ()
        {
            StartAnimation();
            base.OnAttachedToWindow ();
        }

        protected override void OnDetachedFromWindow ()
        {
            StopAnimation();
            base.OnDetachedFromWindow ();
        }

        public override Android.Views.ViewStates Visibility
        {
            get
            {
                return base.Visibility;
            }
            set
            {
                // The new visibility is applied before the animation check, because StartAnimation
                // reads Visibility.
                base.Visibility = value;

                if (_spinner == null)
                {
                    Initialize(Context);
                }

                // If Initialize still leaves no spinner, there is nothing to animate.
                if (_spinner == null)
                {
                    return;
                }

                if (value == Android.Views.ViewStates.Visible)
                {
                    StartAnimation();
                }
                else
                {
                    StopAnimation();
                }
            }
        }

        public override float Alpha
        {
            get
            {
                return base.Alpha;
            }
            set
            {
                base.Alpha = value;

                // Any alpha below 0.0001 counts as invisible and stops the spinner. A visible
                // alpha only restarts it while the overlay is also visible.
                if (value < 0.0001)
                {
                    StopAnimation();
                }
                else if (value > 0 && Visibility == Android.Views.ViewStates.Visible)
                {
                    StartAnimation();
                }
            }
        }
    }
}
