// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings.Source): the source side of a binding, a
// property path followed from the data context.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using MvvmCross.Binding.Extensions;
using MvvmCross.Binding.Parse.PropertyPath;
using MvvmCross.Platform.WeakSubscription;

namespace MvvmCross.Binding.Bindings.Source
{
    /// <summary>
    /// Follows the steps from the source object, listening (weakly) to INotifyPropertyChanged at every
    /// step; when an intermediate value changes, the rest of the path is re-attached to the new value.
    /// Indexer steps listen for "Item[]" (as ObservableCollection raises it).
    /// </summary>
    public class MvxPathSourceBinding : IDisposable
    {
        private readonly IList<MvxPathStep> _steps;
        // _values[i] is the object that step i is read from; _values[_steps.Count] is the final value.
        private readonly object[] _values;
        private readonly IDisposable[] _subscriptions;
        // _values[0.._reached] are known; the path is resolved when _reached == _steps.Count.
        private int _reached;

        public MvxPathSourceBinding(object source, IList<MvxPathStep> steps)
        {
            _steps = steps;
            _values = new object[steps.Count + 1];
            _subscriptions = new IDisposable[steps.Count];
            _values[0] = source;
            Attach(0);
        }

        /// <summary>Raised when a step of the path changed; read the new value with <see cref="TryGetValue"/>.</summary>
        public event EventHandler Changed;

        /// <summary>The declared type of the last step (object when unknown), for converting back.</summary>
        public Type SourceType
        {
            get
            {
                var last = _steps.Count - 1;
                if (last < 0)
                {
                    return _values[0]?.GetType() ?? typeof(object);
                }

                var parent = _reached >= last ? _values[last] : null;
                var property = parent == null ? null : FindProperty(parent, _steps[last]);
                return property?.PropertyType ?? typeof(object);
            }
        }

        /// <summary>False when a step of the path is null or cannot be read.</summary>
        public bool TryGetValue(out object value)
        {
            value = _values[_reached];
            return _reached == _steps.Count;
        }

        /// <summary>Writes the last step (its property's setter or indexer) on the current parent object.</summary>
        public void SetValue(object value)
        {
            var last = _steps.Count - 1;
            if (last < 0)
            {
                MvxBindingTrace.Warning("The data context itself cannot be set by a binding");
                return;
            }

            var parent = _reached >= last ? _values[last] : null;
            if (parent == null)
            {
                MvxBindingTrace.Trace("Not setting {0}: the path to it is not resolved", _steps[last]);
                return;
            }

            var step = _steps[last];
            if (step.IsIndexer && step.IndexKey is int index && parent is IList list)
            {
                list[index] = value;
            }
            else
            {
                var property = FindProperty(parent, step);
                if (property == null || property.SetMethod == null || !property.SetMethod.IsPublic)
                {
                    MvxBindingTrace.Warning("{0} has no public setter for {1}", parent.GetType().Name, step);
                    return;
                }

                var safeValue = property.PropertyType.MakeSafeValue(value);
                if (step.IsIndexer)
                {
                    property.SetValue(parent, safeValue, new[] { property.GetIndexParameters()[0].ParameterType.MakeSafeValue(step.IndexKey) });
                }
                else
                {
                    property.SetValue(parent, safeValue);
                }
            }

            if (TryRead(parent, step, out var current))
            {
                _values[last + 1] = current;
            }
        }

        public void Dispose()
        {
            Changed = null;
            Detach(0);
        }

        private void Attach(int from)
        {
            Detach(from);
            _reached = from;
            for (var i = from; i < _steps.Count; i++)
            {
                var current = _values[i];
                if (current == null)
                {
                    return;
                }

                if (current is INotifyPropertyChanged notifying)
                {
                    var step = _steps[i];
                    _subscriptions[i] = notifying.WeakSubscribe(step.IsIndexer ? "Item[]" : step.PropertyName, OnStepChanged);
                }

                if (!TryRead(current, _steps[i], out _values[i + 1]))
                {
                    return;
                }

                _reached = i + 1;
            }
        }

        private void Detach(int from)
        {
            for (var i = from; i < _subscriptions.Length; i++)
            {
                _subscriptions[i]?.Dispose();
                _subscriptions[i] = null;
                _values[i + 1] = null;
            }
        }

        private void OnStepChanged(object sender, PropertyChangedEventArgs e)
        {
            for (var i = 0; i <= _reached && i < _steps.Count; i++)
            {
                if (ReferenceEquals(_values[i], sender))
                {
                    Attach(i);
                    Changed?.Invoke(this, EventArgs.Empty);
                    return;
                }
            }
        }

        private static bool TryRead(object parent, MvxPathStep step, out object value)
        {
            value = null;
            try
            {
                if (step.IsIndexer && step.IndexKey is int index && parent is IList list)
                {
                    if (index < 0 || index >= list.Count)
                    {
                        return false;
                    }

                    value = list[index];
                    return true;
                }

                var property = FindProperty(parent, step);
                if (property == null || property.GetMethod == null || !property.GetMethod.IsPublic)
                {
                    MvxBindingTrace.Warning("{0} has no public property {1} to bind to", parent.GetType().Name, step);
                    return false;
                }

                value = step.IsIndexer
                    ? property.GetValue(parent, new[] { property.GetIndexParameters()[0].ParameterType.MakeSafeValue(step.IndexKey) })
                    : property.GetValue(parent);
                return true;
            }
            catch (Exception ex) when (ex is TargetInvocationException || ex is ArgumentException)
            {
                MvxBindingTrace.Trace("Reading {0} of {1} failed: {2}", step, parent.GetType().Name, (ex.InnerException ?? ex).Message);
                return false;
            }
        }

        private static PropertyInfo FindProperty(object parent, MvxPathStep step)
        {
            var type = parent.GetType();
            if (!step.IsIndexer)
            {
                return type.FindBindableProperty(step.PropertyName);
            }

            var indexers = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.GetIndexParameters().Length == 1)
                .ToList();
            return indexers.FirstOrDefault(property => property.GetIndexParameters()[0].ParameterType.IsInstanceOfType(step.IndexKey))
                ?? indexers.FirstOrDefault();
        }
    }
}
