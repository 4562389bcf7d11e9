// Stand-in for PCLStorage: reading and writing a whole file as text.
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Reads and writes the whole text of a file.
    /// </summary>
    public static class FileExtensions
    {
        /// <summary>
        /// Reads the whole file as text, UTF-8 unless the file starts with another byte order
        /// mark.
        /// </summary>
        public static async Task<string> ReadAllTextAsync(this IFile file)
        {
            using (Stream stream = await file.OpenAsync(FileAccess.Read))
            using (var reader = new StreamReader(stream, Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Replaces the whole file with the text, written as UTF-8 without a byte order mark.
        /// </summary>
        public static async Task WriteAllTextAsync(this IFile file, string contents)
        {
            using (Stream stream = await file.OpenAsync(FileAccess.ReadAndWrite))
            {
                stream.SetLength(0);
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                {
                    writer.Write(contents);
                }
            }
        }
    }
}
