/*
 * Keeps boolean and integer switches in two thread-safe maps keyed by name. Setters overwrite
 * earlier values, and getters fall back to false or 0.
 */
using System.Collections.Concurrent;

namespace Phoenix.Core
{
    /// <summary>
    /// Feature switches and settings held in memory. Apps may derive from it to decide some of
    /// them in code.
    /// </summary>
    public partial class PhxBehaviours : IPhxBehaviours
    {
        private readonly ConcurrentDictionary<string, bool> _boolBehaviours = new ConcurrentDictionary<string, bool>();
        private readonly ConcurrentDictionary<string, int> _intBehaviours = new ConcurrentDictionary<string, int>();

        public virtual bool BoolBehaviourForKey(string key, object input = null)
        {
            bool value;
            // An unknown key and a key stored as false both return false, so a missing key cannot
            // be told apart from false.
            return key != null && _boolBehaviours.TryGetValue(key, out value) && value;
        }

        public virtual void SetBoolBehaviourForKey(string key, bool value)
        {
            if (key != null)
            {
                // A null key is ignored, because ConcurrentDictionary does not accept null keys.
                _boolBehaviours[key] = value;
            }
        }

        public virtual int IntBehaviourForKey(string key, object input = null)
        {
            int value;
            // An unknown or null key reads as 0, the same as a stored 0.
            return key != null && _intBehaviours.TryGetValue(key, out value) ? value : 0;
        }

        public virtual void SetIntBehaviourForKey(string key, int value)
        {
            if (key != null)
            {
                _intBehaviours[key] = value;
            }
        }
    }
}
