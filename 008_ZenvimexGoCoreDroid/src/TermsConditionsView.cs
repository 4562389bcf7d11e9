using Android.OS;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;
using MvvmCross.Droid.Views;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Text;
using MvvmCross.Platform;

using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Settings page whose content comes entirely from the bound layout.
    /// </summary>
    public class TermsConditionsView : BaseSettingsFragment<TermsConditionsViewModel>
    {
        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The parent is null, so the fragment manager attaches the returned view rather than
            // this code.
            var view = this.BindingInflate(Resource.Layout.terms_conditions_view, null);

            return view;
        }
    }
}
