using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Unpacks zip archives, such as the setup bundle, into a folder.
    /// </summary>
    public class PhxArchiveService : IArchiveService
    {
        public Task ExtractAsync(Stream archive, string destinationPath)
        {
            return Task.Run(() =>
            {
                using (var zip = new ZipArchive(archive, ZipArchiveMode.Read, true))
                {
                    zip.ExtractToDirectory(destinationPath, true);
                }
            });
        }
    }
}
