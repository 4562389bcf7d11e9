using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Settings page listing the account's registered devices; a tap on one asks to remove it.
    /// </summary>
    public class ManageDevicesView : BaseSettingsFragment<ManageDevicesViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.manage_devices_view, null);
        }
    }
}
