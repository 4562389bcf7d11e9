using System.Collections;
using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// A value per view state, e.g. the background colour or image of a button in each state.
    /// Filled with a collection initializer ({ { PhxViewState.Enabled, x } }) or fluently with
    /// Add, which returns the same instance. Adding a state again replaces its value.
    /// </summary>
    public partial class PhxStyleViewState<T> : IEnumerable<KeyValuePair<PhxViewState, T>>
    {
        private readonly Dictionary<PhxViewState, T> _values = new Dictionary<PhxViewState, T>();

        public PhxStyleViewState<T> Add(PhxViewState state, T value)
        {
            _values[state] = value;
            return this;
        }

        /// <summary>
        /// The value for the state. A state without an entry takes the resting state's value:
        /// Enabled if given, otherwise None; with neither, the default of T.
        /// </summary>
        public T GetValue(PhxViewState state)
        {
            if (_values.TryGetValue(state, out T value))
            {
                return value;
            }
            if (_values.TryGetValue(PhxViewState.Enabled, out value))
            {
                return value;
            }
            if (_values.TryGetValue(PhxViewState.None, out value))
            {
                return value;
            }
            return default(T);
        }

        public IEnumerator<KeyValuePair<PhxViewState, T>> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
