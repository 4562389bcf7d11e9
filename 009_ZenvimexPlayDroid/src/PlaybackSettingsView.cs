/*
 * A fragment for playback settings that the presentation attribute places in the settings fragment
 * container, sliding in from the right and out to the left. It inflates a bound layout holding two
 * vertical carousels. Each carousel's grid layout manager lets focus leave at both ends, so D-pad
 * navigation can move out of either list.
 */
using Android.Support.V17.Leanback.Widget;

using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views.Attributes;

using Zenvimex.Core;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using Android.Views;
using Android.OS;

namespace Zenvimex.Play.Droid
{
    [MvxFragmentPresentation(
          null,
          Resource.Id.frmPlayback_Settings_FragmentContainer,
          false,
          Resource.Animation.fragment_slide_in_right,
          Resource.Animation.fragment_slide_out_left,
          Resource.Animation.fragment_slide_in_right,
          Resource.Animation.fragment_slide_out_left,
          int.MinValue,
          typeof(PlayTVSettingsView),
          false
           )]
    
    public class PlaybackSettingsView : PhxFragment<PlaybackSettingsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // BindingInflate attaches the layout's bindings to this fragment's view model, so the
            // view built here is the one returned.
            var view = this.BindingInflate(Resource.Layout.frmPlayback_Settings, container, false);

            var v1 = (VerticalCarouselGridView)view.FindViewById(Resource.Id.phCarousel_CatalogItems);
            var glm1 = v1.GetLayoutManager() as GridLayoutManager;
            // Both flags true let focus leave through the front and through the end of the list.
            glm1.SetFocusOutAllowed(true, true);

            var v2 = (VerticalCarouselGridView)view.FindViewById(Resource.Id.phcCarousel_SubCatalogItems);
            var glm2 = v2.GetLayoutManager() as GridLayoutManager;
            glm2.SetFocusOutAllowed(true, true);

            return view;
        }

    }
}
