/*
 * Shows the Eltera login browser screen by reusing the generic BrowserView lifecycle as it is;
 * both overrides only forward to the base class and add no behaviour.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Platform;

namespace Zenvimex.Go.Core.Droid
{
    public class ElteraLoginBrowserView : BrowserView<Zenvimex.Core.ElteraLoginBrowserViewModel>
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            return view;
        }
    }
}
