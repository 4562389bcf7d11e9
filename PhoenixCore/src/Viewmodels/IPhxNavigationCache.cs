using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Holds objects that cannot travel in a route (such as playback session data) under a key
    /// that can: the sender stores the object and puts the key in the route, the screen opened
    /// reads it back.
    /// </summary>
    public partial interface IPhxNavigationCache
    {
        /// <summary>Stores <paramref name="value"/> and returns its new key.</summary>
        Task<string> SetAsync(object value);

        /// <summary>The object stored under <paramref name="key"/>, or the default when there is none of that type.</summary>
        Task<T> GetAsync<T>(string key);
    }
}
