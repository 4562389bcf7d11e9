/*
 * Provides the full-screen cast controller activity, registered under the fixed Java name the cast
 * options point to. It adds the cast route button to its options menu.
 */
using Android.App;
using Phoenix.Platform.Droid;
using Android.Support.V7.Media;
using Android.Content;
using Android.Gms.Cast.Framework;
using Android.Gms.Cast.Framework.Media;
using Android.Gms.Cast.Framework.Media.Widget;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Views;

namespace Zenvimex.Go.Core.Droid
{
	[Activity (Label = "CastExpandedControllerActivity",
		Name = "zenvimex.go.core.droid.CastExpandedControllerActivity",
		Theme = "@style/CastTheme",
		ResizeableActivity = false)]
	public class CastExpandedControllerActivity : ExpandedControllerActivity
	{
		public void SetButtonTypeForExpandedController(bool showCloseCaption = false)
		{
		}

		protected override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			base.OnCreateOptionsMenu(menu);

			// The inflated menu must contain media_route_menu_item so that CastButtonFactory can
			// wire the route button into that item.
			MenuInflater.Inflate(Resource.Layout.cast_menu, menu);
			CastButtonFactory.SetUpMediaRouteButton(this, menu, Resource.Id.media_route_menu_item);
			return true;
		}

	}
}
