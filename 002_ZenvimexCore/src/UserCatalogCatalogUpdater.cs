/*
 * Carries user-catalog changes as messenger messages and turns matching ones into catalog updates.
 * UserCatalogChangeMessage holds the changed assets, the change type and the catalog name. Its
 * single-asset constructor wraps the asset in a one-item list. UserCatalogCatalogUpdater
 * subscribes on construction, with delivery on a thread-pool thread. When a message's catalog name
 * matches its own, ignoring case, it triggers a User-reason update carrying the message. Finish
 * disposes the subscription.
 */
using Phoenix.Core.Carousels;
using System;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class UserCatalogChangeMessage : PhoenixMessage
    {
        public System.Collections.Generic.List<AssetBase> Assets { get; private set; }
        public UserCatalogChangeType ChangeType { get; private set; }
        public string CatalogName { get; private set;  }

        public UserCatalogChangeMessage(object sender, System.Collections.Generic.List<AssetBase> assets, UserCatalogChangeType changeType, string catalogName) :base(sender)
        {
            Assets = assets;
            ChangeType = changeType;
            CatalogName = catalogName;
        }

        public UserCatalogChangeMessage(object sender, AssetBase asset, UserCatalogChangeType changeType, string catalogName) : base(sender)
        {
            Assets = new System.Collections.Generic.List<AssetBase>() { asset };
            ChangeType = changeType;
            CatalogName = catalogName;
        }
    }

    public class UserCatalogCatalogUpdater : PhxCatalogUpdater
    {
        protected readonly string _catalogName;

        MvxSubscriptionToken _userCatalogSubscriptionToken;

        public UserCatalogCatalogUpdater(string catalogName) : base(-1)
        {
            _catalogName = catalogName;
            // The token is kept in a field because MvvmCross messenger subscriptions live only as
            // long as their token is referenced.
            _userCatalogSubscriptionToken = Mvx.Resolve<IMvxMessenger>().SubscribeOnThreadPoolThread<UserCatalogChangeMessage>(HandleCatalogChange);
        }

        public override void Finish()
        {
            base.Finish();
            // The token is nulled after disposal, so a second call to Finish skips it.
            if (_userCatalogSubscriptionToken != null)
            {
                _userCatalogSubscriptionToken.Dispose();
                _userCatalogSubscriptionToken = null;
            }
        }

        private void HandleCatalogChange(UserCatalogChangeMessage message)
        {
            // A message with a null CatalogName throws here. The comparison uses current-culture
            // case-insensitive rules.
            if (message.CatalogName.Equals(_catalogName, StringComparison.CurrentCultureIgnoreCase))
            {
                TriggerUpdate(PhxCatalogChangeReason.User, message);
            }
        }
    }
}
