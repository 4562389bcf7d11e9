using System.IO;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    public static partial class StreamExtensions
    {
        /// <summary>
        /// Reads the rest of the stream as UTF-8 text. The stream is left open.
        /// </summary>
        public static async Task<string> ReadAsStringAsync(this Stream stream)
        {
            using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8, true, 4096, true))
            {
                return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
        }
    }
}
