/*
 * Presents provider information through the shared image selection prompt view and adds nothing to
 * its base class.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    public class ProviderInfoView : Zenvimex.Go.Core.Droid.BaseImageSelectionPromptView<ProviderInfoViewModel>
    {
    }
}
