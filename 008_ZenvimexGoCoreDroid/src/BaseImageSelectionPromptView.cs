using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// A prompt shown as an image prompt (its image, title, message and options), for the prompts
    /// that have no layout of their own.
    /// </summary>
    public abstract class BaseImageSelectionPromptView<TViewModel> : DialogSelectionView<TViewModel, IPromptOption>
        where TViewModel : PromptViewModel
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            return this.BindingInflate(Resource.Layout.image_prompt_view, null);
        }
    }
}
