using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    public partial class PlayerView<TPlayerViewModel>
    {
        /// <summary>
        /// Builds the control regions, the named controls and the loading indicator, then follows
        /// the view model's UI definition and whether its controls show.
        /// </summary>
        protected override void CommonInit()
        {
            base.CommonInit();

            _deviceFormFactor = Mvx.Resolve<IPlatformProperties>().DeviceFormFactor;
            _systemUiVisibilityAction = SetSystemUiVisibilityNoNavFlags;
            SetupControlRegions();
            SetupNamedControls();
            loadingIndicator = this.BindingInflate(Resource.Layout.mvx_loading_indicator, this, false);
            AddView(loadingIndicator);

            var set = this.CreateBindingSet<PlayerView<TPlayerViewModel>, BasePlayerViewModel>();
            set.Bind(this).For(x => x.UIDefinition).To(vm => vm.PlayerUI).OneWay();
            set.Bind(this).For(x => x.AreControlsVisible).To(vm => vm.AreControlsVisible).OneWay();
            set.Apply();
        }
    }
}
