/*
 * Shows a prompt as a dialog selection list of IPromptOption items: after the base view creation
 * it inflates prompt_view with MvvmCross binding and returns that view.
 */
using Android.OS;
using Android.Views;
using Zenvimex.Core;
using Phoenix.Core;
using MvvmCross.Binding.Droid.BindingContext;

namespace Zenvimex.Go.Core.Droid
{

    public class PromptView : DialogSelectionView<PromptViewModel, IPromptOption>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.prompt_view, null);

            return view;
        }
    }
}
