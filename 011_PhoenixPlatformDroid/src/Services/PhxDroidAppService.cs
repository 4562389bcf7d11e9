using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The other apps on an Android device: the installed packages that have a launcher activity
    /// (this app left out), started by their launch intent; an "android." id that no package has
    /// is started as an intent action (a system screen such as "android.settings.SETTINGS"). Launcher apps
    /// extend it for their system updates and hear of the app's life cycle.
    /// </summary>
    public class PhxDroidAppService : ILauncherAppService, IApplicationLifecycleCallbacks
    {
        public IEnumerable<AppAsset> GetLocalApps(IList<Tuple<string, int>> knownApps, int firstOtherOrder, int lastOrder)
        {
            var context = Application.Context;
            var manager = context.PackageManager;
            var nextOrder = firstOtherOrder;
            var apps = new List<AppAsset>();
            foreach (var package in manager.GetInstalledPackages(PackageInfoFlags.None).Where(p => p.PackageName != context.PackageName && manager.GetLaunchIntentForPackage(p.PackageName) != null))
            {
                var known = knownApps?.FirstOrDefault(k => k.Item1 == package.PackageName);
                var order = known != null ? known.Item2 : nextOrder++;
                if (order > lastOrder)
                {
                    continue;
                }

                apps.Add(new AppAsset
                {
                    Id = package.PackageName,
                    LoadId = package.PackageName,
                    Title = package.ApplicationInfo != null ? manager.GetApplicationLabel(package.ApplicationInfo) : package.PackageName,
                    Order = order,
                });
            }

            return apps.OrderBy(a => a.Order).ToList();
        }

        public Task<bool> IsAppInstalled(AppAsset app)
        {
            var manager = Application.Context.PackageManager;
            return Task.FromResult(app != null && (manager.GetLaunchIntentForPackage(app.Id) != null || manager.GetLaunchIntentForPackage(app.LoadId) != null));
        }

        public bool LaunchApp(AppAsset app)
        {
            return app != null && (LaunchApp(app.LoadId) || LaunchApp(app.Id));
        }

        public bool LaunchApp(string appId)
        {
            if (string.IsNullOrEmpty(appId))
            {
                return false;
            }

            var context = Application.Context;
            var intent = context.PackageManager.GetLaunchIntentForPackage(appId)
                ?? (appId.StartsWith("android.", StringComparison.Ordinal) ? new Intent(appId).AddFlags(ActivityFlags.NewTask) : null);
            if (intent == null)
            {
                return false;
            }

            context.StartActivity(intent);
            return true;
        }

        /// <summary>A plain device has nothing to catch up on.</summary>
        public virtual Task WillResumeApplication() => Task.CompletedTask;

        /// <summary>A plain device has no system updates to look for.</summary>
        public virtual void CheckForUpdates(string upgradeUrl)
        {
        }

        /// <summary>Acts on the system update status a launcher recorded; a plain device has none.</summary>
        public virtual Task ProcessUpdateStatus(bool mandatoryOnly) => Task.CompletedTask;

        public virtual Task OnApplicationInitialiseAsync() => Task.CompletedTask;

        public virtual Task OnApplicationStartAsync() => Task.CompletedTask;

        public virtual Task OnApplicationResumeAsync() => Task.CompletedTask;

        public virtual Task OnApplicationPauseAsync() => Task.CompletedTask;

        public virtual Task OnApplicationStopAsync() => Task.CompletedTask;
    }
}
