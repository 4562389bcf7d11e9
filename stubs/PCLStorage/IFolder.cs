// Stand-in for PCLStorage: a folder on the local file system.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// A folder on the local file system. Names are relative to the folder; a rooted name is
    /// taken as it is.
    /// </summary>
    public interface IFolder
    {
        /// <summary>
        /// The folder name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The full path of the folder.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Creates a file in this folder, or deals with an existing one as the option says.
        /// </summary>
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);

        /// <summary>
        /// Gets a file in this folder. A missing file fails with a
        /// PCLStorage.Exceptions.FileNotFoundException.
        /// </summary>
        Task<IFile> GetFileAsync(string name);

        /// <summary>
        /// Gets the files in this folder.
        /// </summary>
        Task<IList<IFile>> GetFilesAsync();

        /// <summary>
        /// Creates a subfolder, or deals with an existing one as the option says.
        /// </summary>
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);

        /// <summary>
        /// Gets a subfolder. A missing folder fails with a DirectoryNotFoundException.
        /// </summary>
        Task<IFolder> GetFolderAsync(string name);

        /// <summary>
        /// Tells whether a file, a folder or nothing is found under the name.
        /// </summary>
        Task<ExistenceCheckResult> CheckExistsAsync(string name);

        /// <summary>
        /// Deletes this folder with its contents.
        /// </summary>
        Task DeleteAsync();
    }
}
