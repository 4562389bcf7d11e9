using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using MvvmCross.Plugins.Messenger;

using Phoenix.Core;
using Phoenix.Core.Authentication;
using Zenvimex.Core;

namespace Zenvimex.API
{
	/// <summary>
	/// Represents the catalog name and site identifier of a user catalog source.
	/// </summary>
	public struct UserCatalogSourceParameter
	{
		/// <summary>
		/// Gets or sets the name of the catalog.
		/// </summary>
		/// <value>The name of the catalog.</value>
		public string CatalogName {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the site identifier.
		/// </summary>
		/// <value>The site identifier.</value>
		public string SiteId {
			get;
			set;
		}
	}

    public class ZenvimexUserCatalogContextStore : IUserCatalogContextStore
    {
	    private List<UserCatalog> _syncTokens;

	    private readonly AsyncLock _syncTokenLock;

	    private readonly MvxSubscriptionToken _authenticationToken;

	    public IUserCatalogContextStoreListener Listener { get; set; }

	    public ZenvimexUserCatalogContextStore(IMvxMessenger messenger)
	    {
		    _syncTokenLock = new AsyncLock();

		    _authenticationToken = messenger.SubscribeOnThreadPoolThread<AuthenticationChangeMessage>(HandleAuthChanged);
	    }

	    private void HandleAuthChanged(AuthenticationChangeMessage message)
	    {
		    // Only a sign-out (NewValue false) clears the tokens; passing null below means an
		    // empty list.
		    if (message.NewValue) return;

		    Task.Run(async () =>
		    {
			    await InvalidateSyncTokens(null);
		    });
	    }

	    public async Task<bool> HasSyncTokensFromSource(System.Uri source)
	    {
		    var parameter = ParseSourceUri(source);
		    var possibleSyncToken = await TryGetUserCatalog(parameter.CatalogName, parameter.SiteId);
		    return possibleSyncToken != null;
	    }

	    public async Task<UserCatalog> TryGetUserCatalog(string catalogName, string siteId)
	    {
		    UserCatalog catalog = null;
		    using (await _syncTokenLock.LockAsync())
		    {
			    if (_syncTokens != null && _syncTokens.Count > 0)
			    {
				    // Tokens with an empty Token value are treated as absent.
				    catalog = _syncTokens.FirstOrDefault(
					    t => t.Name == catalogName
					    && t.SiteId == siteId
					    && !string.IsNullOrEmpty(t.Token));
			    }
		    }

		    return catalog;
	    }

	    /// <summary>
		/// Stores an array of sync tokens.
		/// </summary>
		/// <param name="newTokens">New tokens.</param>
	    public async Task InvalidateSyncTokens(List<UserCatalog> newTokens)
	    {
		    if (newTokens == null)
			    newTokens = new List<UserCatalog>();

		    if (_syncTokens == null)
			    _syncTokens = new List<UserCatalog>();

		    var changedTokens = new List<UserCatalog>();
		    // "removed" holds old tokens that are now gone and "added" holds new ones; both go into
		    // changedTokens. Matching is on Token only.
		    var removed = _syncTokens.Where(syncToken => !newTokens.Any(token => token.Token == syncToken.Token)).ToList();
		    var added = newTokens.Where(token => !_syncTokens.Any(syncToken => token.Token == syncToken.Token)).ToList();
		    changedTokens.AddRange(removed);
		    changedTokens.AddRange(added);

		    // The diff above reads _syncTokens outside the lock; only the swap itself is guarded.
		    using (await _syncTokenLock.LockAsync())
		    {
			    _syncTokens = newTokens;
		    }

		    if (Listener != null && changedTokens.Count > 0)
		    {
			    // The listener receives the full new list together with the changed subset, and it
			    // is called only when something differs.
			    Listener.OnSyncTokensChange(_syncTokens, changedTokens);
		    }
	    }

        public UserCatalogSourceParameter ParseSourceUri(System.Uri source)
        {
	        var catalogName = source.Host;
	        var siteId = source.LocalPath.Replace("/", string.Empty);

	        return new UserCatalogSourceParameter
	        {
		        CatalogName = catalogName,
		        SiteId = siteId
	        };
        }
    }
}
