using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Zenvimex.Core;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Plugins;

namespace Zenvimex.Play.Droid
{
	/// <summary>
	/// A view to capture assist requests from the launcher, closing straight away without animation
	/// </summary>
	[Activity(Name = "foxtelnow.box.launcher.StubView",
	          Label = "StubView",
	          Icon = "@mipmap/icon",
	          Theme = "@style/Theme.Transparent",
	          Exported = true,
	          ClearTaskOnLaunch = true,
	          MainLauncher = false, 
	          LaunchMode = LaunchMode.SingleTop)]
    [IntentFilter(new[] { Intent.ActionAssist }, Categories =new[] { Intent.CategoryDefault }, Priority=2)]
	public class SearchStubView : Activity
	{
		// Assist requests from the launcher land here and the activity closes at once.
		protected override void OnCreate(Bundle savedInstanceState)
		{
			//Override the current animation for closing the activity
			OverridePendingTransition(0, 0);

			// The pending transition is cleared both before and after Finish so neither the
			// opening nor the closing animation plays.
			base.OnCreate(savedInstanceState);

			//Finish this view and play no animation
			Finish();
			OverridePendingTransition(0, 0);

		}
	}
}
