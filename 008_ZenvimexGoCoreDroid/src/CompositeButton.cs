/*
 * Treats an inflated layout as one button. The constructor takes the layout, finds its text, image
 * and progress children by resource id, and forwards the layout's Android Click through the public
 * Click event. Most properties write straight through to one child. Selected and Enabled keep
 * their own fields and fan out to the layout and all three children. Clicks are debounced by
 * disabling the layout for one second, after which it goes back to the stored enabled value.
 * Dispose unhooks the click handler and drops the layout reference, which most members
 * dereference.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Phoenix.Platform.Droid;
using MvvmCross.Binding.Bindings.Target;

namespace Zenvimex.Go.Core.Droid
{
    // Wraps a layout holding an icon (an ImageView), a text (a TextView)
    // and a progress indicator, and drives them as one button
    public class CompositeButton : IDisposable
    {
        //to allow us to swap the icon
        private ImageView myImage;

        /// <summary>
        /// Alpha for the text and icon while disabled; DisabledAlpha starts at this value and can
        /// be changed.
        /// </summary>
        public const float DEFAULT_DISABLED_ALPHA = 0.5f;

        public ViewGroup myView { get; private set; }
        public Android.Widget.TextView myText { get; private set; }
        public Phoenix.Platform.Droid.SimpleProgressBar myProgress { get; private set; }

        public int Id {
            get {
                return myView.Id;
            }
            set {
                myView.Id = value;
            }
        }
        public float DisabledAlpha { get; set; } 
        private bool selected = false;
        private bool enabled = true;

        // forwards the android Click event of the underlying view
        public TwoParamEvent<object, System.EventArgs> Click; 
        public CompositeButton(ViewGroup compButtonElement, bool noThrow = false)
        {
            // null references are always poor - this usually means you have put a layout called the wrong thing in its xml
            if (compButtonElement == null && !noThrow) throw new System.NullReferenceException("You must pass an existing instance of the button");

            this.DisabledAlpha = DEFAULT_DISABLED_ALPHA;

            myView = compButtonElement;
            InitViews();
        }

        void InitViews()
        {
            // Debouncing is on by default; setting PreventClickBounce to false passes clicks on
            // with no lockout.
            PreventClickBounce = true;
            // look, there's no c# click event, so we attach ourselves to the underlying java one:
            myView.Click += HandleClick;


            // find out all the important constituent parts
            myText = myView.FindViewById<Android.Widget.TextView>(Resource.Id.ButtonText);
            myImage = myView.FindViewById<ImageView>(Resource.Id.ButtonImage);
            myProgress = myView.FindViewById<SimpleProgressBar>(Resource.Id.ButtonProgress);
            myProgress.SetStyle(ProgressBarStyle.Pac);

        }

        /// <summary>
        /// With debouncing on, the layout is disabled at once and re-enabled 1000 ms later to the
        /// last Enabled value, so a button disabled in the meantime stays disabled. The null check
        /// covers a Dispose during the delay. Subscribers then get the original sender.
        /// </summary>
        void HandleClick(object sender, System.EventArgs e)
        {
            if(this.PreventClickBounce)
            {
                this.myView.Enabled = false;
                this.myView.PostDelayed(() => {
                    if(this.myView != null)
                    {
                        this.myView.Enabled = this.enabled;
                    }
                }, 1000);
            }
            if (Click != null) Click(sender, e);
        }

        public GravityFlags TextGravity
        {
            get
            {
                return this.myText.Gravity;
            }
            set
            {
                this.myText.Gravity = value;
            }
        }

        public Drawable Background {
            set
            {
                this.myView.Background = value;
            }
        }

        /// <summary>
        /// Ignored when the layout is null, while Background dereferences it without a check.
        /// </summary>
        public int BackgroundRes
        {
            set
            {
                if (myView != null)
                {
                    // can infer drawable type for background res
                    myView.SetBackgroundResource(value);
                }
            }
        }

        public Drawable IconBackground {
            set
            {
                this.myImage.SetImageDrawable(value);
            }
        }

        public int IconBackgroundRes
        {
            set
            {
                this.myImage.SetImageResource(value);
            }
        }

        public ViewGroup Button {
            get {
                return this.myView;
            }
        }

        /// <summary>
        /// The flag is copied onto the layout and every child, so each of them reports the same
        /// selected state.
        /// </summary>
        public bool Selected {
            get {
                return this.selected;
            }
            set {
                this.selected = value;
                this.myView.Selected = value;
                this.myText.Selected = value;
                this.myImage.Selected = value;
                this.myProgress.Selected = value;
            }
        }

        public bool Enabled {
            get {
                return this.enabled;
            } set {
                this.enabled = value;
                this.myView.Enabled = value;
                this.myText.Enabled = value;
                this.myImage.Enabled = value;
                this.myProgress.Enabled = value;
                // Disabling also hides the progress indicator; enabling leaves it as it was.
                if (!value) this.ProgressVisible = value;

                // Only text and icon are dimmed: with the default 0.5 they draw at half opacity,
                // and enabling restores 1.0.
                if (value)
                {
                    this.myText.Alpha = 1.0f;
                    this.myImage.Alpha = 1.0f;
                }
                else
                {
                    this.myText.Alpha = DisabledAlpha;
                    this.myImage.Alpha = DisabledAlpha;
                }
            }
        }
        public ViewStates Visibility {
            get {
                return this.myView.Visibility;
            }
            set {
                this.myView.Visibility = value;
            }
        }

        /// <summary>
        /// Hiding uses Gone, so the icon takes no space; the getter also returns false for
        /// Invisible.
        /// </summary>
        public bool IconVisible {
            get {
                return (this.myImage.Visibility == ViewStates.Visible);
            }
            set {
                this.myImage.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool TextVisible
        {
            get
            {
                return (this.myText.Visibility == ViewStates.Visible);
            }
            set
            {
                this.myText.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public Android.Graphics.Color TextColor
        {
            set
            {
                this.myText.SetTextColor(value);
            }
        }

        public bool ProgressVisible {
            get {
                return (this.myProgress.Visibility == ViewStates.Visible);
            }
            set {
                this.myProgress.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// The value is read as scaled pixels (sp).
        /// </summary>
        public int TextSize {
            set {
                myText.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)value);
            }
        }
        /// <summary>
        /// Only the handler on the Android view is removed; subscribers to Click are left attached.
        /// </summary>
        public void Dispose()
        {

            // detatch from the click
            this.myView.Click -= HandleClick;

            // remove reference to child view
            this.myView = null;

            return;
        }

        public TextView TextNativeType
        {
            get
            {
                return myText;
            }
        }

        public bool PreventClickBounce { get; set; }
    }
}
