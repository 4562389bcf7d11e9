using System.Collections.Concurrent;

namespace Phoenix.Core
{
    /// <summary>
    /// Feature switches held in memory. Apps may derive from it to decide some switches in code.
    /// </summary>
    public class PhxBehaviours : IPhxBehaviours
    {
        private readonly ConcurrentDictionary<string, bool> _boolBehaviours = new ConcurrentDictionary<string, bool>();

        public virtual bool BoolBehaviourForKey(string key, object input = null)
        {
            bool value;
            return key != null && _boolBehaviours.TryGetValue(key, out value) && value;
        }

        public virtual void SetBoolBehaviourForKey(string key, bool value)
        {
            if (key != null)
            {
                _boolBehaviours[key] = value;
            }
        }
    }
}
