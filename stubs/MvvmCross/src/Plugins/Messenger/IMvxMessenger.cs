// Stand-in for MvvmCross 5 (MvvmCross.Plugins.Messenger): the messenger contract.
using System;

namespace MvvmCross.Plugins.Messenger
{
    public interface IMvxMessenger
    {
        /// <summary>Delivers on the publishing thread.</summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        /// <summary>Delivers through the registered IMvxMainThreadDispatcher (at once when none is registered).</summary>
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        /// <summary>Delivers on a thread-pool thread.</summary>
        MvxSubscriptionToken SubscribeOnThreadPoolThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken)
            where TMessage : MvxMessage;

        /// <summary>Delivers to the subscribers of <typeparamref name="TMessage"/>.</summary>
        void Publish<TMessage>(TMessage message)
            where TMessage : MvxMessage;

        /// <summary>Delivers to the subscribers of the message's own type.</summary>
        void Publish(MvxMessage message);

        void Publish(MvxMessage message, Type messageType);

        bool HasSubscriptionsFor<TMessage>()
            where TMessage : MvxMessage;

        int CountSubscriptionsFor<TMessage>()
            where TMessage : MvxMessage;
    }
}
