/*
 * Dialog selection fragment for ImagePromptViewModel whose view is the image_prompt_view layout,
 * inflated through MvvmCross binding.
 */
using Android.OS;
using Android.Views;
using Zenvimex.Core;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    public class ImagePromptView : DialogSelectionView<ImagePromptViewModel, IPromptOption>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            
            // The base result is discarded; the bound layout, inflated without a parent, is the
            // view that gets returned.
            var view = this.BindingInflate(Resource.Layout.image_prompt_view, null);
            
            return view;
        }
    }
}
