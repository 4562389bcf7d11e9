// Stand-in for MvvmCross 5 (MvvmCross.Platform.WeakSubscription): a PropertyChanged subscription that
// does not keep the handler's owner alive; disposing it detaches.
using System;
using System.ComponentModel;
using System.Reflection;

namespace MvvmCross.Platform.WeakSubscription
{
    public class MvxNotifyPropertyChangedEventSubscription : IDisposable
    {
        private readonly object _lock = new object();
        private readonly string _propertyName;
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly EventHandler<PropertyChangedEventArgs> _staticHandler;
        private INotifyPropertyChanged _source;

        /// <param name="propertyName">Only changes of this property (or of all properties) are passed on; null passes every change.</param>
        public MvxNotifyPropertyChangedEventSubscription(INotifyPropertyChanged source, string propertyName, EventHandler<PropertyChangedEventArgs> eventHandler)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (eventHandler == null)
            {
                throw new ArgumentNullException(nameof(eventHandler));
            }

            _propertyName = propertyName;
            if (eventHandler.Target == null)
            {
                _staticHandler = eventHandler;
            }
            else
            {
                _target = new WeakReference(eventHandler.Target);
                _method = eventHandler.Method;
            }

            _source = source;
            _source.PropertyChanged += OnSourcePropertyChanged;
        }

        public void Dispose()
        {
            INotifyPropertyChanged source;
            lock (_lock)
            {
                source = _source;
                _source = null;
            }

            if (source != null)
            {
                source.PropertyChanged -= OnSourcePropertyChanged;
            }
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_propertyName != null && !string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != _propertyName)
            {
                return;
            }

            var handler = _staticHandler;
            if (handler == null)
            {
                var target = _target.Target;
                if (target == null)
                {
                    Dispose();
                    return;
                }

                handler = (EventHandler<PropertyChangedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<PropertyChangedEventArgs>), target, _method);
            }

            handler(sender, e);
        }
    }
}
