using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// An <see cref="IMemoryStore"/> shared by every instance in the process, so an app may
    /// register it per resolve and still see one store.
    /// </summary>
    public partial class BaseMemoryStore : IMemoryStore
    {
        private static readonly ConcurrentDictionary<string, byte[]> Store = new ConcurrentDictionary<string, byte[]>();

        public Task<bool> ContainsKey(string key)
        {
            return Task.FromResult(key != null && Store.ContainsKey(key));
        }

        public async Task StoreAsync(string key, Stream stream)
        {
            if (key == null || stream == null)
            {
                return;
            }

            using (var buffer = new MemoryStream())
            {
                await stream.CopyToAsync(buffer).ConfigureAwait(false);
                Store[key] = buffer.ToArray();
            }
        }

        public Task<Stream> RetrieveAsync(string key)
        {
            byte[] bytes;
            if (key != null && Store.TryGetValue(key, out bytes))
            {
                return Task.FromResult<Stream>(new MemoryStream(bytes, false));
            }
            return Task.FromResult<Stream>(null);
        }
    }
}
