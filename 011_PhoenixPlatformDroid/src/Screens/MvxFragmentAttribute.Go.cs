using Android.App;

namespace Phoenix.Platform.Droid.Controls
{
    public partial class MvxFragmentAttribute
    {
        /// <summary>
        /// A fragment shown in the container view of that id name (a part's Resource ids are set
        /// when the app runs, so an attribute names its container rather than giving its value).
        /// </summary>
        public MvxFragmentAttribute(MvxContainer container, string fragmentContentIdName, bool addToBackStack)
            : this(container, Application.Context.Resources.GetIdentifier(fragmentContentIdName, "id", Application.Context.PackageName), addToBackStack)
        {
        }
    }
}
