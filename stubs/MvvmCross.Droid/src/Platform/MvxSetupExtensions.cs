// Stand-in for MvvmCross 6 (MvvmCross.Core.MvxSetupExtensions): the newer name that an app's
// application class calls to name its setup class; it is the setup singleton's RegisterSetupType.
using System.Reflection;
using MvvmCross.Droid.Platform;

namespace MvvmCross.Core
{
    public static class MvxSetupExtensions
    {
        public static void RegisterSetupType<TMvxSetup>(this object platformApplication, params Assembly[] assemblies)
            where TMvxSetup : MvxAndroidSetup
        {
            MvxAndroidSetupSingleton.RegisterSetupType(typeof(TMvxSetup));
        }
    }
}
