// Stand-in for PCLStorage: a file on the local file system, worked with through System.IO.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// A file at a path on the local file system.
    /// </summary>
    class FileSystemFile : IFile
    {
        readonly string _path;

        public FileSystemFile(string path)
        {
            _path = path;
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(_path); }
        }

        public string Path
        {
            get { return _path; }
        }

        /// <summary>
        /// Read opens an existing file and lets others read and write it meanwhile. ReadAndWrite
        /// creates the file when it is gone and lets others only read it meanwhile.
        /// </summary>
        public Task<Stream> OpenAsync(FileAccess fileAccess)
        {
            return CompletedTask.Run<Stream>(() =>
            {
                if (fileAccess == FileAccess.Read)
                {
                    if (!File.Exists(_path))
                    {
                        throw new Exceptions.FileNotFoundException("File does not exist: " + _path);
                    }
                    return new FileStream(_path, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                }
                return new FileStream(_path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, FileShare.Read);
            });
        }

        public Task DeleteAsync()
        {
            return CompletedTask.Run(() =>
            {
                if (!File.Exists(_path))
                {
                    throw new Exceptions.FileNotFoundException("File does not exist: " + _path);
                }
                File.Delete(_path);
            });
        }
    }
}
