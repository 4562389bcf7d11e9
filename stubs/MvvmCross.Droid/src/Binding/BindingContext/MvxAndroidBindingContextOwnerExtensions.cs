// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.BindingContext): `this.BindingInflate(...)` on an
// activity, a fragment, a view holder or a view that owns an Android binding context.
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Binding.Droid.BindingContext
{
    public static class MvxAndroidBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            return AndroidContext(owner).BindingInflate(resourceId, viewGroup);
        }

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            return AndroidContext(owner).BindingInflate(resourceId, viewGroup, attachToRoot);
        }

        private static IMvxAndroidBindingContext AndroidContext(IMvxBindingContextOwner owner)
        {
            return owner.BindingContext as IMvxAndroidBindingContext
                ?? throw new MvxException(owner.GetType().Name + " has no Android binding context to inflate with");
        }
    }
}
