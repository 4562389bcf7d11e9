// Stand-in for MvvmCross 5 (MvvmCross.Platform.Droid.WeakSubscription): WeakSubscribe to an Android
// view's event by name (`view.WeakSubscribe(nameof(view.Click), OnClick)`); the subscription holds
// the handler's owner weakly and leaves the event when disposed.
using System;
using System.Reflection;

namespace MvvmCross.Platform.Droid.WeakSubscription
{
    public static class MvxAndroidWeakSubscriptionExtensionMethods
    {
        public static MvxAndroidTargetEventSubscription WeakSubscribe<TSource>(this TSource source, string eventName, EventHandler eventHandler)
            where TSource : class
        {
            return new MvxAndroidTargetEventSubscription(source, eventName, eventHandler);
        }
    }

    public class MvxAndroidTargetEventSubscription : IDisposable
    {
        private readonly EventInfo _event;
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly EventHandler _ownHandler;
        private object _source;

        public MvxAndroidTargetEventSubscription(object source, string eventName, EventHandler eventHandler)
        {
            _source = source ?? throw new ArgumentNullException(nameof(source));
            _event = source.GetType().GetEvent(eventName) ?? throw new ArgumentException("No event " + eventName + " on " + source.GetType().Name, nameof(eventName));
            _target = new WeakReference(eventHandler.Target);
            _method = eventHandler.Method;
            _ownHandler = OnSourceEvent;
            _event.AddEventHandler(source, _ownHandler);
        }

        public void Dispose()
        {
            if (_source != null)
            {
                _event.RemoveEventHandler(_source, _ownHandler);
                _source = null;
            }
        }

        /// <summary>Passes the event on while the handler's owner is alive; leaves the event once it is gone.</summary>
        private void OnSourceEvent(object sender, EventArgs e)
        {
            var target = _target.Target;
            if (target == null && !_method.IsStatic)
            {
                Dispose();
                return;
            }

            _method.Invoke(target, new[] { sender, e });
        }
    }
}
