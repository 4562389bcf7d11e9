// Stand-in for MvvmCross 5 (MvvmCross.Droid.Support.V7.AppCompat): MvxAppCompatSetupHelper, which a
// setup's FillTargetFactories calls for the target bindings of the support library's widgets.
using MvvmCross.Binding.Bindings.Target.Construction;

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public static class MvxAppCompatSetupHelper
    {
        /// <summary>
        /// Registers the support widgets' own target bindings. The support widgets that MvvmCross
        /// binds specially (the support Toolbar, SearchView and spinner) are not in the Android
        /// stand-in, so there is none to register; the recycler view's members bind as properties.
        /// </summary>
        public static void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }
    }
}
