/*
 * Base dialog fragment for the app's view-model dialogs, which builds the dialog window according
 * to the Fullscreen and Transparent switches and gives it a fade animation. As written, every
 * dialog is full screen and opaque unless a subclass overrides these properties.
 */
using MvvmCross.Binding.BindingContext;
using Phoenix.Core;
using Android.OS;
using Android.App;
using Phoenix.Platform.Droid;
using MvvmCross.Droid.Views;
using Android.Graphics.Drawables;
using Android.Graphics;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public abstract partial class BaseDialogFragment<T> : PhxDialogFragment<T> where T : PhxViewModel
	{
		protected override bool Fullscreen
		{
			get { return true; }
		}

		protected override bool Transparent
		{
			get { return false; }
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dialog;
			// A full-screen dialog is built as a PhxDialog over the view model with the no-title
			// full-screen theme; otherwise the base class creates the dialog.
			if (Fullscreen)
			{
                dialog = new PhxDialog(ViewModel, Activity, Android.Resource.Style.ThemeNoTitleBarFullScreen);
			}
			else
			{
				dialog = base.OnCreateDialog(savedInstanceState);
			}

			// A transparent dialog drops its window background and uses the app's shared dim
			// amount for what lies behind it.
			if (Transparent)
			{
				dialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                dialog.Window.SetDimAmount(ZenvimexConstants.DIALOG_DIM);
			}

			return dialog;
		}

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // The animation is set after the base call, so the fragment's dialog has already been
            // created.
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.FadeDialogAnimation;
        }
	}
}
