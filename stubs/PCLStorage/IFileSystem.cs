// Stand-in for PCLStorage: the file system that hands out folders.
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// The local file system.
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>
        /// The application's local storage folder.
        /// </summary>
        IFolder LocalStorage { get; }

        /// <summary>
        /// Gets the folder at the path, or null when there is none.
        /// </summary>
        Task<IFolder> GetFolderFromPathAsync(string path);
    }
}
