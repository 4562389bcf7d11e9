// Stand-in for PCLStorage: a folder on the local file system, worked with through System.IO.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// A folder at a path on the local file system.
    /// </summary>
    class FileSystemFolder : IFolder
    {
        readonly string _path;

        public FileSystemFolder(string path)
        {
            _path = System.IO.Path.TrimEndingDirectorySeparator(System.IO.Path.GetFullPath(path));
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(_path); }
        }

        public string Path
        {
            get { return _path; }
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            return CompletedTask.Run<IFile>(() =>
            {
                string filePath = Combine(desiredName);
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));

                // Here every option but ReplaceExisting opens the existing file as it is, and
                // ReplaceExisting empties it. PCLStorage differs: GenerateUniqueName picks a new
                // name, and FailIfExists throws an IOException when the file already exists.
                if (option == CreationCollisionOption.ReplaceExisting || !File.Exists(filePath))
                {
                    using (File.Create(filePath))
                    {
                    }
                }
                return new FileSystemFile(filePath);
            });
        }

        public Task<IFile> GetFileAsync(string name)
        {
            return CompletedTask.Run<IFile>(() =>
            {
                string filePath = Combine(name);
                if (!File.Exists(filePath))
                {
                    throw new Exceptions.FileNotFoundException("File does not exist: " + filePath);
                }
                return new FileSystemFile(filePath);
            });
        }

        public Task<IList<IFile>> GetFilesAsync()
        {
            return CompletedTask.Run<IList<IFile>>(() => Directory.GetFiles(_path)
                .OrderBy(filePath => filePath)
                .Select(filePath => (IFile)new FileSystemFile(filePath))
                .ToList());
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            return CompletedTask.Run<IFolder>(() =>
            {
                string folderPath = Combine(desiredName);
                // As with files, GenerateUniqueName and FailIfExists open the existing folder
                // here. PCLStorage instead picks a new name, or throws an IOException.
                if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(folderPath))
                {
                    Directory.Delete(folderPath, true);
                }
                Directory.CreateDirectory(folderPath);
                return new FileSystemFolder(folderPath);
            });
        }

        public Task<IFolder> GetFolderAsync(string name)
        {
            return CompletedTask.Run<IFolder>(() =>
            {
                string folderPath = Combine(name);
                if (!Directory.Exists(folderPath))
                {
                    throw new DirectoryNotFoundException("Directory does not exist: " + folderPath);
                }
                return new FileSystemFolder(folderPath);
            });
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            return CompletedTask.Run(() =>
            {
                string itemPath = Combine(name);
                if (File.Exists(itemPath))
                {
                    return ExistenceCheckResult.FileExists;
                }
                if (Directory.Exists(itemPath))
                {
                    return ExistenceCheckResult.FolderExists;
                }
                return ExistenceCheckResult.NotFound;
            });
        }

        public Task DeleteAsync()
        {
            return CompletedTask.Run(() => Directory.Delete(_path, true));
        }

        string Combine(string name)
        {
            return System.IO.Path.GetFullPath(System.IO.Path.Combine(_path, name));
        }
    }
}
