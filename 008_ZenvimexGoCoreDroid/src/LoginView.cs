/*
 * Runs the Android login screen as an MvvmCross fragment. OnCreateView inflates the layout,
 * SetViews looks up the widgets and wires the password toggle, and SetMvxBindings binds them to
 * the view model. SetViews has to run first, because the bindings target the fields it fills.
 * OnResume listens for Error changes and copies the stored credentials into the fields. OnPause
 * clears that listener and discards the dismiss timer. On tablets an error text slides in, and a
 * one-shot timer slides it back out after a delay.
 */
using Android.Widget;
using System;
using Android.OS;
using Android.Views;
using MvvmCross.Droid.Support.V4;
using Phoenix.Core;
using Android.Text;
using Android.Graphics;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Platform.Droid;
using Android.Animation;
using System.Timers;
using Timer = System.Timers.Timer;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
	public partial class LoginView : PhxFragment<LoginViewModel>
	{
		View rootView;
		ProgressBar _loadingIndicator;
		EditText usernameEdit;
		EditText passwordEdit;
		TextView forgetText;
		TextView errTxt;
		Button loginButton;
		Button createZenvimexButton;
		Button noSetTopBoxButton;
		MvxPropertyChangedListener listener;
		Timer hideErrTxtTimer;
		int errXDelta;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			rootView = this.BindingInflate(Resource.Layout.login_view, null);
			SetViews();
			SetMvxBindings();

			return rootView;
		}

		public override void OnPause()
		{
			base.OnPause();
			// Clearing the listener stops OnError while paused, and OnResume registers it again.
			// Nulling the timer makes the next error build a fresh one.
			HideKeyboard();

			if (listener != null)
				listener.Clear();
			if (hideErrTxtTimer != null)
			{
				// Unhooking before dropping the reference keeps a pending tick from animating a
				// paused view.
				hideErrTxtTimer.Elapsed -= OnHideErrTxtTimerElapsed;
				hideErrTxtTimer.Stop();
				hideErrTxtTimer = null;
			}
		}

		public override bool OnBackPressed()
		{
			ViewModel.CloseCommand.Execute();
			// Returning true marks the back press as handled, leaving the close to the view model
			// command.
			return true;
		}

		Button _togglePasswordVisibility;
		/// <summary>
		/// Starting true makes the first SetPasswordVisibility call show plain text labelled HIDE.
		/// </summary>
		bool _passwordVisible = true;

		void SetViews()
		{
			usernameEdit = rootView.FindViewById<EditText>(Resource.Id.UsernameEdit);
			passwordEdit = rootView.FindViewById<EditText>(Resource.Id.PasswordEdit);
			forgetText = rootView.FindViewById<TextView>(Resource.Id.ForgetText);
			loginButton = rootView.FindViewById<Button>(Resource.Id.LoginButton);
			createZenvimexButton = rootView.FindViewById<Button>(Resource.Id.CreateZenvimexButton);
			noSetTopBoxButton = rootView.FindViewById<Button>(Resource.Id.NoSetTopBoxButton);
			errTxt = rootView.FindViewById<TextView>(Resource.Id.errTxt);
			_loadingIndicator = rootView.FindViewById<ProgressBar>(Resource.Id.loadingIndicator);

			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				_loadingIndicator.TranslationZ = 6f;
			}

			// Runs alongside the Click binding to LoginCommand, so the keyboard is hidden as the
			// login starts.
			loginButton.Click += (e, g) =>
			{
				HideKeyboard();
			};

			_togglePasswordVisibility = rootView.FindViewById<Button>(Resource.Id.TogglePasswordVisibility);
			_togglePasswordVisibility.Click += (sender, e) =>
			{
				_passwordVisible = !_passwordVisible;
				SetPasswordVisibility();
			};

			SetPasswordVisibility();
		}

		void SetPasswordVisibility()
		{
			if (!_passwordVisible)
			{
				_togglePasswordVisibility.Text = "SHOW";
				// TextVariationPassword masks the characters. The visible branch drops it and adds
				// NoSuggestions, so the keyboard offers no suggestions for the shown password.
				passwordEdit.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
			}
			else
			{
				_togglePasswordVisibility.Text = "HIDE";
				passwordEdit.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
			}

			// Changing InputType can change the field's typeface, so it is reset to match the
			// username field.
			passwordEdit.SetTypeface(usernameEdit.Typeface, TypefaceStyle.Normal);
		}

		void SetMvxBindings()
		{
			var set = this.CreateBindingSet<LoginView, LoginViewModel>();
			// OneWayToSource sends typing to the view model, and view model changes come back
			// through the Username property bound below.
			set.Bind(usernameEdit).To(vh => vh.Username).OneWayToSource();
			set.Bind(usernameEdit).For(v => v.Hint).To(vh => vh.UsernamePlaceHolderText);
			set.Bind(passwordEdit).To(vh => vh.Password).OneWayToSource();
			set.Bind(passwordEdit).For(v => v.Hint).To(vh => vh.PasswordPlaceHolderText);
			set.Bind(forgetText).For("SW_FormattedText").To(vh => vh.ForgotUsernamePasswordText);
			set.Bind(loginButton).For(v => v.Text).To(vh => vh.LoginButtonTitle);
			set.Bind(loginButton).For("Click").To(vh => vh.LoginCommand);
			set.Bind(loginButton).For(v => v.Enabled).To(vh => vh.LoginButtonEnabled);
			set.Bind(createZenvimexButton).For(v => v.Text).To(vh => vh.SignupButtonTitle);
			set.Bind(createZenvimexButton).For("Click").To(vh => vh.SignupCommand);
			// The BoolToVisibility converter turns the flag into a view visibility.
			set.Bind(createZenvimexButton).For(x => x.Visibility).To(vh => vh.ShowCreateButton).WithConversion("BoolToVisibility");
			set.Bind(noSetTopBoxButton).For(v => v.Text).To(vh => vh.ProviderButtonTitle);
			set.Bind(noSetTopBoxButton).For("Click").To(vh => vh.ChangeProviderCommand);
			set.Bind(noSetTopBoxButton).For(x => x.Visibility).To(vh => vh.ShowProviderButton).WithConversion("BoolToVisibility");
			set.Bind(this).For(v => v.Username).To(vm => vm.Username);
			set.Bind(this).For(v => v.Password).To(vm => vm.Password);
			set.Bind(this).For(v => v.IsAuthenticating).To(vm => vm.IsAuthenticating);
			set.Bind(this).For(x => x.FocusField).To(vm => vm.FocusField);
			set.Bind(errTxt).For("SW_FormattedText").To(vm => vm.Error);
			set.Apply();
		}

		/// <summary>
		/// Timer interval in milliseconds, so the error stays for 3 seconds before sliding out.
		/// </summary>
		static readonly int ErrDismissDelay = 3000;

		public override void OnResume()
		{
			base.OnResume();
			// The listener is kept across resumes. Listen registers the handler again after
			// OnPause cleared it.
			if (listener == null)
				listener = new MvxPropertyChangedListener(ViewModel);
			listener.Listen(() => ViewModel.Error, OnError);
			if (ViewModel != null)
			{
				usernameEdit.Text = ViewModel.Username;
				passwordEdit.Text = ViewModel.Password;
			}
		}

		void OnHideErrTxtTimerElapsed(object sender, EventArgs e)
		{
			// Runs on a timer thread, so the animation is posted to the UI thread. Sliding left by
			// the same width the error moved in returns it off screen.
			errTxt.Post(() => errTxt.Animate().TranslationX(-errXDelta));
		}

		void OnError()
		{
			// Only tablets animate. Phones return here, and the error text still updates through
			// its binding.
			if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor != FormFactor.Tablet)
				return;
			// The configured width in pixels. The same distance is reused by the dismiss
			// animation, with its sign flipped.
			errXDelta = Resources.GetDimensionPixelSize(Resource.Dimension.fgo_login_errtxt_w);
			if(ViewModel.Error != null)
			{
				errTxt.Visibility = ViewStates.Visible;

				AnimationUtils.AnimateTranslationX(errTxt, errXDelta, () =>
				{
					// The timer is created once and reused. Removing before adding keeps a single
					// handler, and AutoReset false makes each Start fire once, after 3000 ms.
					if (hideErrTxtTimer == null)
					{
						hideErrTxtTimer = new Timer(ErrDismissDelay);
						hideErrTxtTimer.Elapsed -= OnHideErrTxtTimerElapsed;
						hideErrTxtTimer.Elapsed += OnHideErrTxtTimerElapsed;
						hideErrTxtTimer.AutoReset = false;
					}

					hideErrTxtTimer.Enabled = true;
					hideErrTxtTimer.Start();

				}, 400);

			}
        }
    }
}
