// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.BindingContext): MvxAndroidBindingContext, the
// binding context of activities, fragments and list items.
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Binders;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Binding.Droid.BindingContext
{
    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        private readonly Context _droidContext;

        /// <param name="context">The context the views are made in; null takes the inflater's.</param>
        public MvxAndroidBindingContext(Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null)
            : base(source)
        {
            _droidContext = context;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        public View BindingInflate(int resourceId, ViewGroup viewGroup)
        {
            return BindingInflate(resourceId, viewGroup, viewGroup != null);
        }

        /// <summary>
        /// Inflates with a clone of the holder's inflater whose factory binds every view made, while
        /// this context is <see cref="MvxAndroidBindingContextHelpers.Current"/> (for the views'
        /// constructors, e.g. a recycler view making its adapter).
        /// </summary>
        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var inflater = LayoutInflaterHolder?.LayoutInflater
                ?? (_droidContext == null ? null : LayoutInflater.From(_droidContext))
                ?? throw new MvxException("The binding context has neither a layout inflater nor a context to inflate in");
            using (MvxAndroidBindingContextHelpers.Push(this))
            {
                var bindingInflater = new MvxBindingLayoutInflater(inflater, _droidContext ?? inflater.Context, this);
                return bindingInflater.Inflate(resourceId, viewGroup, attachToRoot);
            }
        }
    }
}
