using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Shown at sign-in when the account is at its device limit: the devices to pick one to
    /// replace, or cancel.
    /// </summary>
    public class DeviceReplaceView : DialogSelectionView<DeviceReplaceViewModel, IDeviceInfo>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.device_replace_view, null);
        }
    }
}
