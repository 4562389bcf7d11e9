/*
 * An Android activity that shows a collection's category tree and picks its layout from the view
 * model's tree type. On creation it makes sure MvvmCross setup has run, then checks that the
 * navigation service still holds a main view model, and finishes at once if it does not. Otherwise
 * it shows a default vertical list layout and binds CategoryTreeType to the view model. Each new
 * tree type then comes in through the property setter, which can swap the whole content view.
 */
using System.Windows.Input;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform;
using Microsoft.AppCenter.Crashes;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [Activity(
        Icon = "@mipmap/icon",
        Theme = "@style/MainTheme",
        Label = "",
        Name = "zenvimex.play.droid.CollectionView",
        ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.UiMode | ConfigChanges.FontScale,
        MainLauncher = false,
        ScreenOrientation = ScreenOrientation.Behind,
        HardwareAccelerated = true
    )]
    public class CollectionView : BaseActivity<CollectionCategoryTreeViewModel>
    {
        /// <summary>
        /// Stays true until the first non-None tree type is applied, so that first real value
        /// always sets its layout even if it equals the value already stored.
        /// </summary>
        private bool _firstLoad = true;
        private CategoryTreeType _categoryTreeType;

        public CategoryTreeType CategoryTreeType
        {
            get { return _categoryTreeType; }
            set
            {
                // None never changes the layout, and a repeated value changes it only on the first
                // load. For example, binding CollectionTagGrid twice swaps the layout once.
                if (value != CategoryTreeType.None && (_categoryTreeType != value || _firstLoad))
                {
                    _firstLoad = false;
                    UpdatePresentationStyle(value);
                }

                // Stored even when it is None, so a later non-None value is compared against None
                // and applies its layout.
                _categoryTreeType = value;
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            MvvmCross.Droid.Platform.MvxAndroidSetupSingleton.EnsureSingletonAvailable(this.ApplicationContext).EnsureInitialized();

            var navigation = Mvx.Resolve<IPhxNavigationService>();
            var mainModel = navigation.MainViewModel;

            // Resolved before base.OnCreate. When it is null, the activity still calls
            // base.OnCreate, as Android requires, and then finishes without setting any layout or
            // bindings.
            bool bakContainer = mainModel == null;

            base.OnCreate(bundle);


            if (bakContainer)
            {
                Finish();
                return;
            }

            this.SetContentView(Resource.Layout.view_carousel_details_vertical_list);


            var set = this.CreateBindingSet<CollectionView, CollectionCategoryTreeViewModel>();
            set.Bind(this).For(x => x.CategoryTreeType).To(vm => vm.CategoryTreeType);
            set.Apply();
        }


        /// <summary>
        /// Only the tag grid and content grid types have their own layouts. Any other value leaves
        /// the current content view in place. SetContentView replaces the whole view hierarchy.
        /// </summary>
        private void UpdatePresentationStyle(CategoryTreeType categoryTreeType)
        {

            switch (categoryTreeType) {

                case CategoryTreeType.CollectionTagGrid:
                    SetContentView(Resource.Layout.view_category_tag_list);
                    break;

                case CategoryTreeType.CollectionContentGrid:
                    SetContentView(Resource.Layout.view_category_content_list);
                    break;

                default:
                    break;

            }
        }
    }
}
