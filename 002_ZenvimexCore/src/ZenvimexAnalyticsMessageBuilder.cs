using System;
using Phoenix.Core;
using Phoenix.Core.Authentication;

using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Zenvimex.API.Authentication;
using Zenvimex.Core.Carousels;

namespace Zenvimex.Core
{
    /// <summary>
    /// Concrete implementation of IAnalyticsMessageBuilder.
    /// 
    /// The backing class is AnalyticsMessage which contains all possible information that an analytics event
    /// could carry across.  Primarily this builder exists to conceal the fluid api that enables the population
    /// of the events and the eventual publication of the messages to the messenger.
    /// 
    /// In order to use this builder to publish events, it is _required_ to specify the sender of the message
    /// first.  Therefore, events can only be initiated using the entry point WithSender(). From this point, the developer
    /// can chain in as many events, asset or statistics as desired, ultimately ending with the immediate publish of messages  
    /// using the .Publish() method.
    /// </summary>
    public class ZenvimexAnalyticsMessageBuilder: IAnalyticsMessageBuilder
    {
        AnalyticsMessage _message { get; set; }
        private readonly IZenvimexAuthenticationSession _authSession;

        /// <summary>
        /// Creates the message builder.  The authentication session is used to fill in the
        /// login state and account of every message started with WithSender().
        /// </summary>
        /// <param name="authSession"></param>
        public ZenvimexAnalyticsMessageBuilder(IZenvimexAuthenticationSession authSession)
        {
            _authSession = authSession;
        }

        /// <summary>
        /// A message can only be published after WithSender() has created it; publishing
        /// before that throws an exception.
        /// </summary>
        private bool isSenderSet = false;
        /// <summary>
        /// Never returns false: it either throws or returns true.
        /// </summary>
        private bool EnsureSender()
        {
            if(!isSenderSet)
            {
                throw new NotSupportedException("construction of AnalyticsMessageBuilder must be through static helper ZenvimexAnalyticsMessageBuilder.AnalyticsEventBuilderWithId(id)");
            }
            return isSenderSet;
        }

        #region IPhxAnalyticsMessageBuilder implementation
        /// <summary>
        /// Populating the navigation request of the message
        /// 
        /// In general this is the most important element to push through the message builder.  The navigation
        /// path is used by the analytics service to work out the current tab and page.
        /// </summary>
        /// <returns>The navigation request.</returns>
        /// <param name="navRequest">Nav request.</param>
        public IAnalyticsMessageBuilder WithNavigationRequest(IPhxNavigationRequest navRequest)
        {
            // Like the other With... setters, this dereferences _message without checking the
            // sender flag, so calling it before WithSender() throws a NullReferenceException
            // instead of the NotSupportedException from EnsureSender().
            _message.NavRequest = navRequest;
            return this;
        }
        public IAnalyticsMessageBuilder WithNavigationAnalyticsUrl(string analyticsUrl)
        {
            _message.NavAnalyticsUrl = analyticsUrl;
            return this;
        }

        /// <summary>
        /// Populates the message with the given player snapshot.
        /// </summary>
        /// <returns>The player snapshot.</returns>
        /// <param name="snapshot">Player snapshot.</param>
        public IAnalyticsMessageBuilder WithPlayerSnapshot(PlayerSnapshot snapshot)
        {
            _message.PlayerProperties = snapshot;
            return this;
        }

        public IAnalyticsMessageBuilder WithSender(object sender)
        {
            // Every call starts a fresh message, so anything set by the other With... methods
            // before this call is discarded. Call WithSender() first in every chain.
            _message = new AnalyticsMessage (sender);
            isSenderSet = true;
            // Login state and account are read when the message is created, so a login or logout
            // after WithSender() is not reflected in this message.
            _message.AuthState.IsLoggedIn = _authSession.IsAuthenticated;
            _message.AuthState.AccountID = _authSession.AccountID;
            _message.PlatformProperties = Mvx.Resolve<IPlatformProperties> ();
            _message.ApplicationProperties = Mvx.Resolve<IApplicationProperties> ();
            return this;
        }
        public IAnalyticsMessageBuilder WithId (string eventId)
        {
            _message.EventId = eventId;
            return this;
        }
        public IAnalyticsMessageBuilder WithAsset (object asset)
        {
            // Objects that are not an AssetBase become null here, and the asset fields are then
            // left out of the event data.
            _message.Asset = asset as AssetBase;
            return this;
        }
        public IAnalyticsMessageBuilder WithErrorCode (object code, object reason)
        {
            _message.ErrorCode = code;
            _message.ErrorString = reason;
            return this;
        }
        public IAnalyticsMessageBuilder WithSearchSnapshot(SearchSnapshot snapshot)
        {
            _message.SearchProperties = snapshot;
            return this;
        }
        public IAnalyticsMessageBuilder WithCategoryTreeNode (object node)
        {
            // Objects that are not a CategoryTreeNode become null here. A CatchupContentLoad event
            // then throws in the page model when it reads the node's Title.
            _message.CategoryTreeNode = node as CategoryTreeNode;
            return this;
        }
        public IAnalyticsMessageBuilder WithApplicationSnapshot(ApplicationSnapshot snapshot)
        {
            _message.ApplicationSnapshot = snapshot;
            return this;
        }
        public IAnalyticsMessageBuilder WithWatchlistSnapshot(WatchlistSnapshot snapshot)
        {
            _message.WatchlistSnapshot = snapshot;
            return this;
        }

        /// <summary>
        /// Sends the message out to the messenger, running a check
        /// for the sender initialisation first.
        /// </summary> 
        public void Publish()
        {
            // EnsureSender() either throws or returns true, so the false branch is never taken.
            if (EnsureSender ()) {
                // The same _message instance is published each time, so calling Publish() twice
                // without a new WithSender() sends the same object again.
                Mvx.Resolve<IMvxMessenger>().Publish(_message);
            }
        }
        #endregion
    }
}
