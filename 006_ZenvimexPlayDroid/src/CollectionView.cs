/*
 * Shows a collection page in an activity whose layout follows the page's presentation style.
 * OnCreate makes sure the MvvmCross setup is initialized. It then closes the activity when the
 * navigation service has no main view model, and otherwise shows the base layout and binds Page to
 * the view model's PageVM. Each page that the binding delivers goes through the Page setter, which
 * swaps in the featured or basic layout whenever the style differs from the last one applied.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Droid.Platform;
using Zenvimex.Core;
using Zenvimex.Go.Core;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    [Activity(Icon = "@mipmap/icon", Theme = "@style/MainTheme", Label = "", 
              Name = "zenvimex.play.droid.CollectionView", ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale
              | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation
              | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize
              | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale, MainLauncher = false, 
              ScreenOrientation = ScreenOrientation.Behind, HardwareAccelerated = true)]
    public class CollectionView : BaseActivity<CollectionViewModel>
    {
        /// <summary>
        /// Makes the first non-null page apply its style even when that style equals the default
        /// value _presentationStyle starts with.
        /// </summary>
        bool _firstLoad = true;
        FormatRule _presentationStyle;

        private PageViewModel _page;

        public PageViewModel Page
        {
            get
            {
                return _page;
            }
            set
            {
                _page = value;
                if (_page != null)
                {
                    // Relays out only on a change: pages styled Tile, Tile, Featured give the
                    // basic layout once, then the featured one. A null page changes nothing.
                    if (_presentationStyle != _page.PresentationStyle || _firstLoad)
                    {
                        _firstLoad = false;
                        _presentationStyle = _page.PresentationStyle;
                        UpdatePresentationStyle(_presentationStyle);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the activity is first created.
        /// </summary>
        protected override void OnCreate (Bundle bundle)
		{
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext)
                .EnsureInitialized();

            // Read before base.OnCreate so the activity can finish at once rather than lay out and
            // bind without a main view model.
            bool isOrphaned = Cirrious.CrossCore.Mvx.Resolve<INavigationService>().MainViewModel == null;

            // Apply theme and base Bind/onCreate process
            base.OnCreate(bundle);

            if (isOrphaned)
            {
                Finish();
            }
            else
            {
                this.SetContentView(Resource.Layout.ActivityCollectionView);

                // Bound after the base layout is set, so the Page setter can replace that layout
                // with the styled one.
                this.CreateBindingSet<CollectionView, CollectionViewModel>().Bind(this).For(x => x.Page).To(vm => vm.PageVM).Apply();
            }
		}

        private void UpdatePresentationStyle(FormatRule presentationStyle)
        {
            // Featured and Tile each replace the whole content view. Any other style keeps
            // whatever layout is current.
            if (presentationStyle == FormatRule.Featured)
            {
                this.SetContentView(Resource.Layout.ActivityCollectionViewFeatured);
            }
            else if (presentationStyle == FormatRule.Tile)
            {
                this.SetContentView(Resource.Layout.ActivityCollectionViewBasic);
            }
        }
    }
}
