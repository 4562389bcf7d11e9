using System.Collections.Generic;

namespace OBSAFEN.Core
{
    /// <summary>
    /// Player settings by key. Adding a key again replaces its value; a missing key reads as
    /// null.
    /// </summary>
    public class MELVOTRAPlayerBundle : IXSUPlayerBundle
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public void Add(string key, string value)
        {
            _values[key] = value;
        }

        public bool TryGetValue(string key, out string value)
        {
            return _values.TryGetValue(key, out value);
        }

        public string this[string key]
        {
            get
            {
                string value;
                return _values.TryGetValue(key, out value) ? value : null;
            }
        }
    }
}
