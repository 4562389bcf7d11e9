/*
 * Shows a settings page as the data_usage_view layout, inflated with bindings to its
 * DataUsageViewModel.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Settings page choosing the video quality on mobile data.
    /// </summary>
    public class DataUsageView : BaseSettingsFragment<DataUsageViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call's returned view is dropped.
            base.OnCreateView(inflater, container, savedInstanceState);
            // With a null root the view stays unattached, so the fragment host adds it.
            return this.BindingInflate(Resource.Layout.data_usage_view, null);
        }
    }
}
