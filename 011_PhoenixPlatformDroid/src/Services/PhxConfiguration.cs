using System.Collections.Generic;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The platform's named settings for the run of the app, such as the key the device id is kept
    /// under. A value set as static is the app's own and stays: a later plain set of the same name
    /// does not replace it.
    /// </summary>
    public class PhxConfiguration
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly HashSet<string> _static = new HashSet<string>();

        public static PhxConfiguration Instance { get; } = new PhxConfiguration();

        public void Set(string key, string value, bool setStatic = false)
        {
            lock (_lock)
            {
                if (!setStatic && _static.Contains(key))
                {
                    return;
                }

                _values[key] = value;
                if (setStatic)
                {
                    _static.Add(key);
                }
            }
        }

        /// <summary>The value set for <paramref name="key"/>, or null.</summary>
        public string Get(string key)
        {
            lock (_lock)
            {
                return _values.TryGetValue(key, out var value) ? value : null;
            }
        }
    }
}
