using System.IO;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Keeps the content of streams in memory under a key for the life of the app, so files that
    /// are expensive to read (such as FAQ and terms text) are read once.
    /// </summary>
    public partial interface IMemoryStore
    {
        Task<bool> ContainsKey(string key);

        /// <summary>
        /// Reads <paramref name="stream"/> from its current position to the end and keeps the
        /// bytes under <paramref name="key"/>, replacing what was there.
        /// </summary>
        Task StoreAsync(string key, Stream stream);

        /// <summary>
        /// A new read-only stream over the bytes kept under <paramref name="key"/>, or null when
        /// nothing is kept.
        /// </summary>
        Task<Stream> RetrieveAsync(string key);
    }
}
