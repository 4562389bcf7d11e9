using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The app's folders on Android: resources and app data under its private files folder, the
    /// cache in its cache folder.
    /// </summary>
    public class PhxDroidSpecialFoldersService : ISpecialFoldersService
    {
        public string GetOrCreateSpecialFolderPath(SpecialFolderType folderType)
        {
            var context = Application.Context;
            var path = folderType == SpecialFolderType.Cache ? context.CacheDir.AbsolutePath
                : folderType == SpecialFolderType.Resources ? Path.Combine(context.FilesDir.AbsolutePath, "resources")
                : context.FilesDir.AbsolutePath;
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Nothing to do at run time: Android backs up only what the app's manifest backup rules
        /// include, and the settings folder is not among them.
        /// </summary>
        public void PreventFileBackup(string fileName)
        {
        }
    }

    /// <summary>
    /// Exceptions that reach the top of the app go to the Android log; one nothing caught is
    /// logged as fatal.
    /// </summary>
    public class PhxDroidExceptionHandler : IPhxNativeExceptionHandler
    {
        public void LogException(Exception exception)
        {
            Log.Error(PhxLog.Tag, "Exception: " + exception);
        }

        public void HandleException(Exception exception)
        {
            Log.Wtf(PhxLog.Tag, "Unhandled exception: " + exception);
        }
    }

    /// <summary>
    /// Tells the app of exceptions that nothing in the process caught.
    /// </summary>
    public class PhxAndroidDomainWrapper : IAppDomainWrapper
    {
        public PhxAndroidDomainWrapper()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
                UnhandledException?.Invoke(this, new UnhandledExceptionWrapperArgs(e.ExceptionObject as Exception, e.IsTerminating));
        }

        public event EventHandler<UnhandledExceptionWrapperArgs> UnhandledException;
    }

    /// <summary>
    /// Debugging aids of the running app.
    /// </summary>
    public interface IPhxDebugUtils : IApplicationLifecycleCallbacks
    {
        /// <summary>Warns when more than <paramref name="limit"/> subscribers listen for messages of the type.</summary>
        void SetWarningLimitForMessageType(Type messageType, int limit);
    }

    /// <summary>
    /// Watches the messenger for leaking subscribers: each time the app starts, resumes or pauses,
    /// a message type with a limit that has more subscribers than its limit is traced as a
    /// warning. Disabled, it checks nothing.
    /// </summary>
    public class PhxDroidDebugUtils : IPhxDebugUtils
    {
        private static readonly MethodInfo CountMethod = typeof(IMvxMessenger).GetMethod(nameof(IMvxMessenger.CountSubscriptionsFor));

        private readonly IMvxMessenger _messenger;
        private readonly bool _enabled;
        private readonly Dictionary<Type, int> _limits = new Dictionary<Type, int>();

        public PhxDroidDebugUtils(IMvxMessenger messenger, bool enabled = true)
        {
            _messenger = messenger;
            _enabled = enabled;
        }

        public void SetWarningLimitForMessageType(Type messageType, int limit)
        {
            lock (_limits)
            {
                _limits[messageType] = limit;
            }
        }

        private IDictionary<Type, int> MessageTypesOverLimit()
        {
            KeyValuePair<Type, int>[] limits;
            lock (_limits)
            {
                limits = _limits.ToArray();
            }

            return limits.Select(l => new KeyValuePair<Type, int>(l.Key, (int)CountMethod.MakeGenericMethod(l.Key).Invoke(_messenger, null)))
                .Where(c => c.Value > _limits[c.Key]).ToDictionary(c => c.Key, c => c.Value);
        }

        public Task OnApplicationInitialiseAsync() => Task.CompletedTask;

        public Task OnApplicationStartAsync() => Check();

        public Task OnApplicationResumeAsync() => Check();

        public Task OnApplicationPauseAsync() => Check();

        public Task OnApplicationStopAsync() => Task.CompletedTask;

        private Task Check()
        {
            if (_enabled)
            {
                foreach (var over in MessageTypesOverLimit())
                {
                    MvxTrace.Warning("{0} subscribers listen for {1}: a subscriber may be leaking", over.Value, over.Key.Name);
                }
            }

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The app's memory profile on Android: normal until the system reports that memory runs
    /// low, then demoted (images are fetched smaller) for the rest of the run.
    /// </summary>
    public class PhxDroidMemoryProfiler : Java.Lang.Object, IPhxMemoryProfiler, IComponentCallbacks
    {
        private volatile bool _lowMemory;
        private bool _listening;

        public MemoryProfile GetMemoryProfile()
        {
            return _lowMemory ? MemoryProfile.DEMOTED : MemoryProfile.Normal;
        }

        /// <summary>Starts listening for the system's memory reports.</summary>
        public void InitialiseProfile()
        {
            if (!_listening && Application.Context != null)
            {
                _listening = true;
                Application.Context.RegisterComponentCallbacks(this);
            }
        }

        public void OnLowMemory()
        {
            _lowMemory = true;
        }

        public void OnConfigurationChanged(Configuration newConfig)
        {
        }
    }
}
