/*
 * Shows the provider choice as a dialog selection list of IPromptOption items, inflating
 * provider_view with MvvmCross binding after the base view creation and returning it.
 */
using Android.OS;
using Android.Views;
using Zenvimex.Core;
using Phoenix.Core;
using MvvmCross.Binding.Droid.BindingContext;

namespace Zenvimex.Go.Core.Droid
{

    public class ProviderView : DialogSelectionView<ProviderViewModel, IPromptOption>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.provider_view, null);

            return view;
        }
    }
}
