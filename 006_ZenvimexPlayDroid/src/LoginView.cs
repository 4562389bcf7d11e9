/*
 * Login screen that asks for the username, then the password, cross-fading between the two input
 * blocks. Its FocusField and Error properties are bound to the view model. Editor actions and the
 * Back key change the view model's FocusField, and the binding brings that change back here to run
 * the transition. A missing main view model ends the activity before any layout is set.
 */
using System;

using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Platform;
using Zenvimex.Core;
using MvvmCross.Binding.BindingContext;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Android.Text;
using Android.Graphics;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Platform;

namespace Zenvimex.Play.Droid
{
	[Activity( Label = "", 
		Name = "zenvimex.play.droid.LoginView",
		MainLauncher = false, 
		Icon = "@mipmap/icon", 
		Theme = "@style/MainTheme",
		ScreenOrientation = ScreenOrientation.Behind,
		HardwareAccelerated = true,
		ConfigurationChanges = ConfigChanges.Mcc
			| ConfigChanges.Mnc
			| ConfigChanges.Locale
			| ConfigChanges.Touchscreen
			| ConfigChanges.Keyboard
			| ConfigChanges.KeyboardHidden
			| ConfigChanges.Navigation
			| ConfigChanges.Orientation
			| ConfigChanges.ScreenLayout
			| ConfigChanges.UiMode
			| ConfigChanges.ScreenSize
			| ConfigChanges.SmallestScreenSize
			| ConfigChanges.FontScale)]
	public class LoginView : BaseActivity<LoginViewModel>
	{
		/// <summary>
		/// Holds the field currently shown, so the setter can skip a transition when the value has
		/// not changed.
		/// </summary>
		FocusField _focusField = FocusField.Username;

		public FocusField FocusField
		{
			get
			{
				return _focusField;
			}
			set 
			{
                // None never replaces the current field; it is treated as the current value, so no
                // transition runs.
                if(value == FocusField.None)
                {
                    value = _focusField;
                }
				if (_focusField != value && value != FocusField.None)
				{
					SetFocus(value);
				}

				_focusField = value;
			}
		}

		View _passwordBlock;
		EditText _usernameBlock;
		EditText _password;
		LoadingOverlay _loadingOverlay;
        IFormattedText _error;

		public IFormattedText Error
		{
			get
			{
				return _error;
			}
			set 
			{
				_error = value;
				// A non-empty error text brings up the keyboard on the password field.
				if (_error != null && !String.IsNullOrEmpty(_error.StringValue))
				{
					ShowKeyboard(_password);
				}
			}
		}
			
		protected override void OnCreate(Bundle bundle)
		{
			// Setup is ensured first so Mvx.Resolve works. The navigation service is read before
			// base.OnCreate.
			MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();

			var mainViewModelIsNull = Mvx.Resolve<INavigationService>().MainViewModel == null;

			base.OnCreate(bundle);

            // With no main view model, the activity closes right away and skips every later step,
            // including all bindings.
            if (mainViewModelIsNull)
            {
				Finish();
                return;
            }

            SetContentView(Resource.Layout.LoginView);

			_passwordBlock = FindViewById(Resource.Id.LoginView_PasswordBlock);
			_usernameBlock = FindViewById<EditText>(Resource.Id.LoginView_Username);
			_password = FindViewById<EditText>(Resource.Id.LoginView_Password);
            _loadingOverlay = FindViewById<LoadingOverlay>(Resource.Id.LoginView_LoadingOverlay);

            FindViewById<CheckBox>(Resource.Id.LoginView_ShowPassword).CheckedChange += (sender, e) =>
            {
                if (e.IsChecked)
                {
                    _password.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                }
                else
                {
                    _password.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                }
                // The username field's typeface is applied again after each change of input type,
                // so both fields keep the same font.
                _password.SetTypeface(_usernameBlock.Typeface, TypefaceStyle.Normal);
            }; 
			_usernameBlock.EditorAction += Username_EditorAction;
			_password.EditorAction += Password_EditorAction;

			var bindingSet = this.CreateBindingSet<LoginView, LoginViewModel>();
			bindingSet.Bind(this).For(x => x.FocusField).To(vm => vm.FocusField);
			bindingSet.Bind(this).For(x => x.Error).To(vm => vm.Error);
			bindingSet.Apply();
		}

        protected override void OnPause()
        {
            // Passing pause and resume to the overlay stops and restarts its spinner with the
            // activity.
            if (_loadingOverlay != null)
            {
                _loadingOverlay.OnPause();
            }

            base.OnPause();
        }

        protected override void OnResume()
        {
            if (_loadingOverlay != null)
            {
                _loadingOverlay.OnResume();
            }

            base.OnResume();
        }

		protected override void OnStart()
		{
			base.OnStart();
		}

		protected override void OnStop()
		{
			base.OnStop();
		}

		void Username_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			// Next, Go and None all move the view model on to the password step.
			if (e.ActionId == ImeAction.Next ||
				e.ActionId == ImeAction.Go ||
				e.ActionId == ImeAction.None)
			{
				ViewModel.FocusField = FocusField.Password;
			}
		}

		void Password_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			if (e.ActionId == ImeAction.Done ||
				e.ActionId == ImeAction.Go ||
				e.ActionId == ImeAction.None)
			{
				// An empty password does nothing. Otherwise the login command runs and the
				// keyboard is hidden.
				if (! String.IsNullOrEmpty(_password.Text))
				{
					ViewModel.LoginCommand.Execute();
					HideKeyboard();
				}
			}
		}

		public override void OnBackPressed()
		{
			// On the password step, Back returns to the username step and clears the error instead
			// of leaving the activity.
			if (ViewModel.FocusField == FocusField.Password)
			{
				ViewModel.FocusField = FocusField.Username;
                ViewModel.Error = null;
			}
			else
			{
				base.OnBackPressed();
			}
		}

		/// <summary>
		/// Values other than Username and Password cause no transition.
		/// </summary>
		void SetFocus(FocusField focusField)
		{
			if (focusField == FocusField.Username)
			{
				TransitionToUsername();
			}
			else if (focusField == FocusField.Password)
			{
				TransitionToPassword();
			}
		}

		/// <summary>
		/// The password block fades out over 400 ms while the username field fades in. The incoming
		/// field is reset to alpha 0 and made visible when its animation starts, and it takes focus
		/// only when its animation ends. The outgoing block is only faded and keeps its visibility.
		/// </summary>
		void TransitionToUsername()
		{
			var passwordfade = ObjectAnimator.OfFloat(_passwordBlock, "alpha", 1, 0);
			passwordfade.SetDuration(400);
			passwordfade.Start();

			var usernamefade = ObjectAnimator.OfFloat(_usernameBlock, "alpha", 0, 1);
			usernamefade.SetDuration(400);
			usernamefade.AnimationStart += (s, ev) => 
			{
				_usernameBlock.Alpha = 0;
				_usernameBlock.Visibility = ViewStates.Visible;
			};
			usernamefade.AnimationEnd += (s, ev) =>
			{
				_usernameBlock.RequestFocus();
			};			
			usernamefade.Start();
		}

		/// <summary>
		/// This mirrors TransitionToUsername: the username field fades out, the password block
		/// fades in from alpha 0, and the password field takes focus once the fade ends.
		/// </summary>
		void TransitionToPassword()
		{
			var usernamefade = ObjectAnimator.OfFloat(_usernameBlock, "alpha", 1, 0);
			usernamefade.SetDuration(400);
			usernamefade.Start();

			var passwordfade = ObjectAnimator.OfFloat(_passwordBlock, "alpha", 0, 1);
			passwordfade.SetDuration(400);
			passwordfade.AnimationStart += (s, ev) =>
			{
				_passwordBlock.Alpha = 0;
				_passwordBlock.Visibility = ViewStates.Visible;
			};
			passwordfade.AnimationEnd += (s, ev) =>
			{
				_password.RequestFocus();
			};			
			passwordfade.Start();
		}
	}
}
