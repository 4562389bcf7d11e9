// Stand-in for MvvmCross 5 (MvvmCross.Plugins.Messenger): MvxMessengerHub, the messenger implementation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Plugins.Messenger
{
    /// <summary>
    /// Delivers each message to the subscribers of its exact type. A weak subscription holds its
    /// action only through its token, so it ends when the token is collected; dead subscriptions
    /// are dropped when found.
    /// </summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Dictionary<Guid, Subscription>> _subscriptions = new Dictionary<Type, Dictionary<Guid, Subscription>>();

        private enum Delivery
        {
            PublisherThread,
            MainThread,
            ThreadPool
        }

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
        {
            return Add(deliveryAction, Delivery.PublisherThread, reference, tag);
        }

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
        {
            return Add(deliveryAction, Delivery.MainThread, reference, tag);
        }

        public MvxSubscriptionToken SubscribeOnThreadPoolThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
        {
            return Add(deliveryAction, Delivery.ThreadPool, reference, tag);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken)
            where TMessage : MvxMessage
        {
            if (subscriptionToken != null)
            {
                Remove(typeof(TMessage), subscriptionToken.Id);
            }
        }

        public void Publish<TMessage>(TMessage message)
            where TMessage : MvxMessage
        {
            Publish(message, typeof(TMessage) == typeof(MvxMessage) ? message?.GetType() : typeof(TMessage));
        }

        public void Publish(MvxMessage message)
        {
            Publish(message, message?.GetType());
        }

        public void Publish(MvxMessage message, Type messageType)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            if (messageType == null || !messageType.IsInstanceOfType(message))
            {
                throw new ArgumentException("The message is a " + message.GetType().FullName + ", not a " + messageType, nameof(messageType));
            }

            List<Subscription> toDeliver;
            lock (_lock)
            {
                if (!_subscriptions.TryGetValue(messageType, out var byId))
                {
                    return;
                }

                toDeliver = byId.Values.ToList();
            }

            foreach (var subscription in toDeliver)
            {
                if (!subscription.TryDeliver(message))
                {
                    Remove(messageType, subscription.Id);
                }
            }
        }

        public bool HasSubscriptionsFor<TMessage>()
            where TMessage : MvxMessage
        {
            return CountSubscriptionsFor<TMessage>() > 0;
        }

        public int CountSubscriptionsFor<TMessage>()
            where TMessage : MvxMessage
        {
            lock (_lock)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var byId))
                {
                    return 0;
                }

                foreach (var dead in byId.Values.Where(s => !s.IsAlive).Select(s => s.Id).ToList())
                {
                    byId.Remove(dead);
                }

                return byId.Count;
            }
        }

        private MvxSubscriptionToken Add<TMessage>(Action<TMessage> deliveryAction, Delivery delivery, MvxReference reference, string tag)
            where TMessage : MvxMessage
        {
            if (deliveryAction == null)
            {
                throw new ArgumentNullException(nameof(deliveryAction));
            }

            var subscription = new Subscription<TMessage>(Guid.NewGuid(), deliveryAction, delivery, reference, tag);
            lock (_lock)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var byId))
                {
                    byId = new Dictionary<Guid, Subscription>();
                    _subscriptions[typeof(TMessage)] = byId;
                }

                // MvvmCross's hub publishes an MvxSubscriberChangeMessage when the subscribers of
                // a message type change. This stub publishes none, either here or when a
                // subscription is removed.
                byId[subscription.Id] = subscription;
            }

            return new MvxSubscriptionToken(subscription.Id, () => Remove(typeof(TMessage), subscription.Id), deliveryAction);
        }

        private void Remove(Type messageType, Guid id)
        {
            lock (_lock)
            {
                if (_subscriptions.TryGetValue(messageType, out var byId))
                {
                    byId.Remove(id);
                    if (byId.Count == 0)
                    {
                        _subscriptions.Remove(messageType);
                    }
                }
            }
        }

        private abstract class Subscription
        {
            protected Subscription(Guid id)
            {
                Id = id;
            }

            public Guid Id { get; private set; }

            public abstract bool IsAlive { get; }

            /// <summary>Delivers the message; false when the subscription is dead.</summary>
            public abstract bool TryDeliver(MvxMessage message);
        }

        private sealed class Subscription<TMessage> : Subscription
            where TMessage : MvxMessage
        {
            private readonly Action<TMessage> _strongAction;
            private readonly WeakReference<Action<TMessage>> _weakAction;
            private readonly Delivery _delivery;

            public Subscription(Guid id, Action<TMessage> action, Delivery delivery, MvxReference reference, string tag)
                : base(id)
            {
                if (reference == MvxReference.Strong)
                {
                    _strongAction = action;
                }
                else
                {
                    _weakAction = new WeakReference<Action<TMessage>>(action);
                }

                _delivery = delivery;
                Tag = tag;
            }

            public string Tag { get; private set; }

            public override bool IsAlive
            {
                get { return GetAction() != null; }
            }

            public override bool TryDeliver(MvxMessage message)
            {
                var action = GetAction();
                if (action == null)
                {
                    return false;
                }

                var typed = (TMessage)message;
                switch (_delivery)
                {
                    case Delivery.MainThread:
                        if (Mvx.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher))
                        {
                            dispatcher.RequestMainThreadAction(() => action(typed));
                        }
                        else
                        {
                            action(typed);
                        }

                        break;
                    case Delivery.ThreadPool:
                        Task.Run(() => DeliverOnThreadPool(action, typed));
                        break;
                    default:
                        action(typed);
                        break;
                }

                return true;
            }

            private Action<TMessage> GetAction()
            {
                if (_strongAction != null)
                {
                    return _strongAction;
                }

                return _weakAction.TryGetTarget(out var action) ? action : null;
            }

            private void DeliverOnThreadPool(Action<TMessage> action, TMessage message)
            {
                try
                {
                    action(message);
                }
                catch (Exception ex)
                {
                    MvxTrace.Error("A {0} subscriber{1} failed on the thread pool: {2}", typeof(TMessage).Name, Tag == null ? string.Empty : " (" + Tag + ")", ex);
                }
            }
        }
    }
}
