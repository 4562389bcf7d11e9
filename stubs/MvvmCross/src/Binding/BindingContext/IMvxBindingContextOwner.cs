// Stand-in for MvvmCross 5 (MvvmCross.Binding.BindingContext): an object (view, view holder) that
// owns a binding context.
namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }
}
