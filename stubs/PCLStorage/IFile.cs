// Stand-in for PCLStorage: a file on the local file system.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// A file on the local file system.
    /// </summary>
    public interface IFile
    {
        /// <summary>
        /// The file name with its extension.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The full path of the file.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Opens the file for reading, or for reading and writing.
        /// </summary>
        Task<Stream> OpenAsync(FileAccess fileAccess);

        /// <summary>
        /// Deletes the file. A missing file fails with a FileNotFoundException.
        /// </summary>
        Task DeleteAsync();
    }
}
