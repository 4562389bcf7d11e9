using System.IO;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Unpacks archives, such as the zipped setup bundle.
    /// </summary>
    public partial interface IArchiveService
    {
        /// <summary>
        /// Extracts every entry of the archive in <paramref name="archive"/> below the folder
        /// <paramref name="destinationPath"/>, replacing files that are already there.
        /// </summary>
        Task ExtractAsync(Stream archive, string destinationPath);
    }
}
