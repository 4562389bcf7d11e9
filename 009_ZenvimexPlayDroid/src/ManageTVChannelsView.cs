/*
 * Activity for the TV channel management screen: it inflates the ManageTVChannelsView layout and
 * adds a spacing decoration to its vertical carousel row list. The listed ConfigurationChanges
 * keep the activity from being recreated on those changes, and it takes its orientation from the
 * activity beneath it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using Zenvimex.Play.Core;

using MvvmCross.Platform;
using Phoenix.Platform.Droid;
using Zenvimex.Core;


namespace Zenvimex.Play.Droid
{
	/// <summary>
	/// Activity that hosts the TV channel management screen
	/// </summary>
	[Activity(Icon = "@mipmap/icon", 
	          MainLauncher = false,
	          HardwareAccelerated = true,
	          Theme = "@style/MainTheme",
	          ConfigurationChanges = ConfigChanges.Mcc|ConfigChanges.Mnc|ConfigChanges.Locale|ConfigChanges.Touchscreen|ConfigChanges.Keyboard|ConfigChanges.KeyboardHidden|ConfigChanges.Navigation|ConfigChanges.Orientation|ConfigChanges.ScreenLayout|ConfigChanges.UiMode|ConfigChanges.ScreenSize|ConfigChanges.SmallestScreenSize|ConfigChanges.FontScale,
	          ScreenOrientation = ScreenOrientation.Behind,
	          Name = "zenvimex.play.droid.ManageTVChannelsView")]

	public class ManageTVChannelsView : BaseActivity<ManageTVChannelsViewModel>
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.ManageTVChannelsView);

			var verticalView = FindViewById<VerticalCarouselGridView>(Resource.Id.rowList);

			var itemSpacing = Resources.GetDimensionPixelSize(Resource.Dimension.managetvchannels_col_spacing);
			// The spacing is the managetvchannels_col_spacing dimension in pixels, passed as the
			// second spacer argument with 0 as the first.
			verticalView.AddItemDecoration(new PhxVerticalCarouselItemSpacer(0, itemSpacing));
		}
	}
}
