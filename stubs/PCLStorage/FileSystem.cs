// Stand-in for PCLStorage: the entry point to the local file system.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Gives the local file system and sets where its local storage folder is.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// Environment variable that, when set, gives the default LocalStoragePath.
        /// </summary>
        public const string LocalStoragePathEnvironmentVariable = "PCLSTORAGE_LOCAL_STORAGE";

        const string DEFAULT_FOLDER_NAME = "PCLStorage";

        static readonly object _gate = new object();
        static readonly IFileSystem _current = new LocalFileSystem();
        static string _localStoragePath;

        /// <summary>
        /// The local file system.
        /// </summary>
        public static IFileSystem Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The path of the LocalStorage folder. Defaults to the PCLSTORAGE_LOCAL_STORAGE
        /// environment variable, else to a "PCLStorage" folder under the local application data
        /// folder (or under the temp folder where there is none).
        /// </summary>
        public static string LocalStoragePath
        {
            get
            {
                lock (_gate)
                {
                    if (string.IsNullOrEmpty(_localStoragePath))
                    {
                        _localStoragePath = DefaultLocalStoragePath();
                    }
                    return _localStoragePath;
                }
            }
            set
            {
                lock (_gate)
                {
                    _localStoragePath = value;
                }
            }
        }

        static string DefaultLocalStoragePath()
        {
            string fromEnvironment = Environment.GetEnvironmentVariable(LocalStoragePathEnvironmentVariable);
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

        /// <summary>
        /// The file system of this machine, worked with through System.IO.
        /// </summary>
        class LocalFileSystem : IFileSystem
        {
            public IFolder LocalStorage
            {
                get
                {
                    string path = LocalStoragePath;
                    Directory.CreateDirectory(path);
                    return new FileSystemFolder(path);
                }
            }

            public Task<IFolder> GetFolderFromPathAsync(string path)
            {
                return CompletedTask.Run<IFolder>(() =>
                {
                    if (string.IsNullOrEmpty(path))
                    {
                        throw new ArgumentNullException(nameof(path));
                    }
                    return Directory.Exists(path) ? new FileSystemFolder(path) : null;
                });
            }
        }
    }
}
