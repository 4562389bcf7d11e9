// Stand-in for MvvmCross 5 (MvvmCross.Binding.BindingContext): MvxBindingContext, the plain binding
// context that platform binding contexts build on.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.BindingContext
{
    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<KeyValuePair<object, IMvxUpdateableBinding>> _bindings = new List<KeyValuePair<object, IMvxUpdateableBinding>>();
        private readonly List<Action> _delayedActions = new List<Action>();
        private object _dataContext;

        public MvxBindingContext()
        {
        }

        public MvxBindingContext(object dataContext)
        {
            _dataContext = dataContext;
        }

        public event EventHandler DataContextChanged;

        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                // There is no same-value check here, so assigning the context already held pushes
                // it to every binding again and raises DataContextChanged again; MvvmCross returns
                // at once when the value is unchanged.
                _dataContext = value;
                foreach (var pair in _bindings.ToList())
                {
                    // A null context is handed to every binding as well; MvvmCross leaves the
                    // bindings and the delayed actions alone while the new context is null.
                    pair.Value.DataContext = value;
                }

                if (value != null && _delayedActions.Count > 0)
                {
                    var actions = _delayedActions.ToList();
                    _delayedActions.Clear();
                    foreach (var action in actions)
                    {
                        action();
                    }
                }

                DataContextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void DelayBind(Action action)
        {
            if (_dataContext != null)
            {
                action();
                return;
            }

            _delayedActions.Add(action);
        }

        public void RegisterBinding(object target, IMvxUpdateableBinding binding)
        {
            _bindings.Add(new KeyValuePair<object, IMvxUpdateableBinding>(target, binding));
        }

        public void ClearBindings(object target)
        {
            var cleared = _bindings.Where(pair => ReferenceEquals(pair.Key, target)).ToList();
            _bindings.RemoveAll(pair => ReferenceEquals(pair.Key, target));
            foreach (var pair in cleared)
            {
                pair.Value.Dispose();
            }
        }

        public void ClearAllBindings()
        {
            var cleared = _bindings.ToList();
            _bindings.Clear();
            _delayedActions.Clear();
            foreach (var pair in cleared)
            {
                pair.Value.Dispose();
            }
        }
    }
}
