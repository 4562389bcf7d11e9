// Stand-in for Akavache: the static entry point that holds the application's caches.
using System;
using System.IO;
using System.Threading.Tasks;
using Akavache.Sqlite3;

namespace Akavache
{
    /// <summary>
    /// Holds the application name and the local machine cache. The cache lives in
    /// BasePath/ApplicationName/blobs.json and is opened on first use.
    /// </summary>
    public static class BlobCache
    {
        /// <summary>
        /// Environment variable that, when set, gives the default BasePath.
        /// </summary>
        public const string BasePathEnvironmentVariable = "AKAVACHE_BASE_PATH";

        const string DEFAULT_FOLDER_NAME = "Akavache";
        const string LOCAL_MACHINE_FILE_NAME = "blobs.json";

        static readonly object _gate = new object();
        static string _applicationName;
        static string _basePath;
        static IBlobCache _localMachine;
        static bool _localMachineIsDefault;

        /// <summary>
        /// Names the folder of this application's caches. It is empty until the application sets
        /// it. Changing it closes a default local machine cache that is already open, so the next
        /// use opens the cache of the new name.
        /// </summary>
        public static string ApplicationName
        {
            get
            {
                lock (_gate)
                {
                    return _applicationName;
                }
            }
            set
            {
                lock (_gate)
                {
                    if (value == _applicationName)
                    {
                        return;
                    }
                    _applicationName = value;
                    CloseDefaultLocalMachine();
                }
            }
        }

        /// <summary>
        /// The folder that holds one folder of caches per application name. Defaults to the
        /// AKAVACHE_BASE_PATH environment variable, else to an "Akavache" folder under the local
        /// application data folder (or under the temp folder where there is none). Changing it
        /// closes a default local machine cache that is already open.
        /// </summary>
        public static string BasePath
        {
            get
            {
                lock (_gate)
                {
                    if (string.IsNullOrEmpty(_basePath))
                    {
                        _basePath = DefaultBasePath();
                    }
                    return _basePath;
                }
            }
            set
            {
                lock (_gate)
                {
                    if (value == _basePath)
                    {
                        return;
                    }
                    _basePath = value;
                    CloseDefaultLocalMachine();
                }
            }
        }

        /// <summary>
        /// The persistent cache of this application on this machine. Unless one is set, it is a
        /// SQLitePersistentBlobCache in BasePath/ApplicationName/blobs.json.
        /// </summary>
        public static IBlobCache LocalMachine
        {
            get
            {
                lock (_gate)
                {
                    if (_localMachine == null)
                    {
                        _localMachine = new SQLitePersistentBlobCache(LocalMachinePath());
                        _localMachineIsDefault = true;
                    }
                    return _localMachine;
                }
            }
            set
            {
                lock (_gate)
                {
                    _localMachine = value;
                    _localMachineIsDefault = false;
                }
            }
        }

        /// <summary>
        /// Writes the local machine cache to disk and closes it. A later use of LocalMachine opens
        /// it again.
        /// </summary>
        public static Task Shutdown()
        {
            IBlobCache cache;
            lock (_gate)
            {
                cache = _localMachine;
                _localMachine = null;
                _localMachineIsDefault = false;
            }

            if (cache != null)
            {
                cache.Dispose();
            }
            return Task.CompletedTask;
        }

        static string LocalMachinePath()
        {
            string folderName = string.IsNullOrEmpty(_applicationName) ? DEFAULT_FOLDER_NAME : _applicationName;
            return Path.Combine(BasePath, folderName, LOCAL_MACHINE_FILE_NAME);
        }

        static void CloseDefaultLocalMachine()
        {
            if (_localMachine != null && _localMachineIsDefault)
            {
                _localMachine.Dispose();
                _localMachine = null;
                _localMachineIsDefault = false;
            }
        }

        static string DefaultBasePath()
        {
            string fromEnvironment = Environment.GetEnvironmentVariable(BasePathEnvironmentVariable);
            if (!string.IsNullOrEmpty(fromEnvironment))
            {
                return fromEnvironment;
            }

            string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(localData))
            {
                localData = Path.GetTempPath();
            }
            return Path.Combine(localData, DEFAULT_FOLDER_NAME);
        }
    }
}
