/*
 * Keeps the login view's bound properties in step with their Android widgets. Username and
 * Password write into their edit texts only when the text differs. IsAuthenticating shows or hides
 * the loading indicator. FocusField moves keyboard focus to the requested field.
 */
using Android.Views;
using Zenvimex.Core;
using Phoenix.Platform.Droid;
using Phoenix.Core;
using MvvmCross.Platform.Core;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Go.Core.Droid
{
	public partial class LoginView : PhxFragment<LoginViewModel>
	{
		public string Username
		{
			get { return _username; }
			set
			{
				_username = value;
				// The edit text also feeds the view model through a one-way-to-source binding, so
				// writing only on a difference keeps an echoed value from being written back into
				// the field.
				if (usernameEdit.Text != _username)
					usernameEdit.Text = _username;
			}
		}

		public string Password
		{
			get { return _password; }
			set
			{
				_password = value;
				if (passwordEdit.Text != _password)
					passwordEdit.Text = _password;
			}
		}

		public bool IsAuthenticating
		{
			get
			{
				return _isAuthenticating;
			}
			set
			{
				_isAuthenticating = value;
				if (_isAuthenticating)
				{
					// Posting queues the visibility change on the indicator's UI thread whichever
					// thread sets the property.
					_loadingIndicator.Post(delegate {
						_loadingIndicator.Visibility = ViewStates.Visible;
					});
				}
				else
				{
					_loadingIndicator.Post(delegate {
						_loadingIndicator.Visibility = ViewStates.Gone;
					});
				}
			}
		}

		public FocusField focusField;
		public FocusField FocusField
		{
			get
			{
				return focusField;
			}
			set
			{
				focusField = value;

				switch (focusField)
				{
					case FocusField.Username:
						usernameEdit.RequestFocus();
						break;
					case FocusField.Password:
						// Password focus needs a typed username; with an empty field (length 0)
						// focus goes to usernameEdit instead.
						if (usernameEdit.Text.Length > 0)
							passwordEdit.RequestFocus();
						else
							usernameEdit.RequestFocus();
						break;
					case FocusField.None:
					default:
						usernameEdit.RequestFocus();
						break;
				}
			}
		}

		string _username;
		string _password;
		bool _isAuthenticating;
	}
}
