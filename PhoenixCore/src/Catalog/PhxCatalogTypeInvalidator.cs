/*
 * Connects a catalog to the app messenger. Start subscribes to catalog change messages once the
 * base updater reports it has started. Each message naming this catalog's type is passed on
 * through TriggerUpdate, and Finish disposes the subscription.
 */
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Updates its catalog whenever a <see cref="PhxCatalogChangeMessage"/> names the catalog's
    /// type, with the message's reason and the message as context. Messages are handled on the
    /// thread pool.
    /// </summary>
    public partial class PhxCatalogTypeInvalidator : PhxCatalogUpdater
    {
        /// <summary>
        /// Guards the token so that overlapping Start and Finish calls neither subscribe twice nor
        /// dispose the token twice.
        /// </summary>
        private readonly object _subscriptionLock = new object();
        private MvxSubscriptionToken _catalogChangeToken;

        /// <summary>
        /// Passes -1 as the base interval because this updater creates no timer; its updates come
        /// only from messages.
        /// </summary>
        public PhxCatalogTypeInvalidator(PhxCatalogType catalogType)
            : base(-1)
        {
            CatalogType = catalogType;
        }

        public PhxCatalogType CatalogType { get; private set; }

        public override void Start(System.Action<PhxCatalogChangeReason, object> updateTriggered)
        {
            base.Start(updateTriggered);

            lock (_subscriptionLock)
            {
                IMvxMessenger messenger;
                // Subscribes only when not already subscribed, when the base Start left the
                // updater started, and when a messenger is registered. With no messenger, the
                // updater runs but never triggers.
                if (_catalogChangeToken == null && IsStarted && Mvx.TryResolve(out messenger))
                {
                    // The token must be held, because a weak MvvmCross subscription ends once its
                    // token is collected.
                    _catalogChangeToken = messenger.SubscribeOnThreadPoolThread<PhxCatalogChangeMessage>(HandleCatalogChange);
                }
            }
        }

        public override void Finish()
        {
            base.Finish();

            lock (_subscriptionLock)
            {
                if (_catalogChangeToken != null)
                {
                    // Disposing the token ends the subscription, and clearing the field lets a
                    // later Start subscribe again.
                    _catalogChangeToken.Dispose();
                    _catalogChangeToken = null;
                }
            }
        }

        private void HandleCatalogChange(PhxCatalogChangeMessage message)
        {
            if (message.ContainsTargetCatalogType(CatalogType))
            {
                TriggerUpdate(message.Reason, message);
            }
        }
    }
}
