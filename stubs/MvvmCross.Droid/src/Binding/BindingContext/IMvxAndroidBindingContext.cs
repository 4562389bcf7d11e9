// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.BindingContext): the binding context of an Android
// view, which inflates layouts with their MvxBind bindings, and the holder of its layout inflater.
using Android.Views;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Binding.Droid.BindingContext
{
    /// <summary>
    /// Something that has a layout inflater: an activity, or a fragment's inflater wrapped in a
    /// <see cref="MvxSimpleLayoutInflaterHolder"/>.
    /// </summary>
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        /// <summary>Where the context gets the inflater that it clones for binding inflation.</summary>
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        /// <summary>Inflates the layout and binds each of its views' MvxBind text to this context's data context.</summary>
        View BindingInflate(int resourceId, ViewGroup viewGroup);

        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    public class MvxSimpleLayoutInflaterHolder : IMvxLayoutInflaterHolder
    {
        public MvxSimpleLayoutInflaterHolder(LayoutInflater layoutInflater)
        {
            LayoutInflater = layoutInflater;
        }

        public LayoutInflater LayoutInflater { get; }
    }
}
