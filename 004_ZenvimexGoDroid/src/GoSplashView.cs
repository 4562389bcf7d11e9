using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Zenvimex.Go.Core.Droid;

namespace Zenvimex.Go.Droid
{
    /// <summary>
    /// The Go app's launcher screen: the splash (see <see cref="ZenvimexSplashView"/>), which
    /// starts App Center's analytics and crash reports first.
    /// </summary>
    public class GoSplashView : ZenvimexSplashView
    {
        protected override void SetupMobileCenter()
        {
            AppCenter.Start("APP_CENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));
        }
    }
}
