/*
 * Exported Android service that initializes MvvmCross and starts the application lifecycle when it
 * is created. GuidedSetupFlowWorker stops it when setup ends.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using MvvmCross.Platform;
using MvvmCross.Droid.Platform;
using Phoenix.Core;
using System;
using System.Threading.Tasks;

namespace Zenvimex.Play.Droid
{
    [Service(Exported = true, Name = "zenvimex.play.droid.WarmupService")]
    public class WarmupService : Service
    {
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Setup is ensured first so that the Mvx.Resolve below can find the lifecycle manager.
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            var lifecycleManager = Mvx.Resolve<IApplicationLifecycleManager>();

            // OnStartAsync runs on a thread-pool thread and is not awaited, so OnCreate returns at
            // once.
            Task.Run(async () =>
            {
                await lifecycleManager.OnStartAsync();
            });
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Sticky asks Android to recreate the service if the system kills it.
            return StartCommandResult.Sticky;
        }
    }
}
