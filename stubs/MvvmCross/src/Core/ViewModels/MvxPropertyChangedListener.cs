// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxPropertyChangedListener, which runs handlers
// when named properties of a source change.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>
    /// Listens to one source until disposed. A change with an empty property name (all properties
    /// changed) runs every handler.
    /// </summary>
    public class MvxPropertyChangedListener : IDisposable
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, List<PropertyChangedEventHandler>> _handlers = new Dictionary<string, List<PropertyChangedEventHandler>>();
        private INotifyPropertyChanged _source;

        public MvxPropertyChangedListener(INotifyPropertyChanged source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            _source = source;
            // The subscription is strong, so the source keeps this listener alive until Dispose.
            // MvvmCross subscribes weakly through a subscription token.
            _source.PropertyChanged += OnSourcePropertyChanged;
        }

        public MvxPropertyChangedListener Listen<TProperty>(Expression<Func<TProperty>> property, Action handler)
        {
            return Listen(MvxPropertyNameHelper.GetPropertyName(property), handler);
        }

        public MvxPropertyChangedListener Listen<TProperty>(Expression<Func<TProperty>> property, EventHandler<PropertyChangedEventArgs> handler)
        {
            return Listen(MvxPropertyNameHelper.GetPropertyName(property), handler);
        }

        public MvxPropertyChangedListener Listen(string propertyName, Action handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            return Add(propertyName, (sender, args) => handler());
        }

        public MvxPropertyChangedListener Listen(string propertyName, EventHandler<PropertyChangedEventArgs> handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            return Add(propertyName, (sender, args) => handler(sender, args));
        }

        /// <summary>Removes every handler but keeps listening.</summary>
        public void Clear()
        {
            lock (_lock)
            {
                _handlers.Clear();
            }
        }

        public void Dispose()
        {
            INotifyPropertyChanged source;
            lock (_lock)
            {
                source = _source;
                _source = null;
                _handlers.Clear();
            }

            if (source != null)
            {
                source.PropertyChanged -= OnSourcePropertyChanged;
            }
        }

        private MvxPropertyChangedListener Add(string propertyName, PropertyChangedEventHandler handler)
        {
            lock (_lock)
            {
                if (!_handlers.TryGetValue(propertyName ?? string.Empty, out var list))
                {
                    list = new List<PropertyChangedEventHandler>();
                    _handlers[propertyName ?? string.Empty] = list;
                }

                list.Add(handler);
            }

            return this;
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            List<PropertyChangedEventHandler> toRun;
            lock (_lock)
            {
                if (string.IsNullOrEmpty(e.PropertyName))
                {
                    toRun = _handlers.Values.SelectMany(list => list).ToList();
                }
                else if (_handlers.TryGetValue(e.PropertyName, out var list))
                {
                    toRun = list.ToList();
                }
                else
                {
                    return;
                }
            }

            foreach (var handler in toRun)
            {
                handler(sender, e);
            }
        }
    }
}
