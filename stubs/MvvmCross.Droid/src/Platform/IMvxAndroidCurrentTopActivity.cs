// Stand-in for MvvmCross 5 (MvvmCross.Platform.Droid.Platform): the activity on top, as the MvvmCross
// activities report their life cycles (registered by the setup).
using Android.App;

namespace MvvmCross.Platform.Droid.Platform
{
    public interface IMvxAndroidCurrentTopActivity
    {
        /// <summary>The live activity last resumed (or created); null when none is alive.</summary>
        Activity Activity { get; }
    }
}
