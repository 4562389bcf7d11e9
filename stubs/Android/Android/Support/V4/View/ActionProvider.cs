// Stand-in for the support library's Android.Support.V4.View.ActionProvider: the provider of a menu
// item's action, which may take the item's click.
using Android.Content;

namespace Android.Support.V4.View
{
    public abstract partial class ActionProvider : Java.Lang.Object
    {
        protected ActionProvider(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>Runs when its menu item is clicked; true when it handled the click.</summary>
        public virtual bool OnPerformDefaultAction() => false;
    }
}
