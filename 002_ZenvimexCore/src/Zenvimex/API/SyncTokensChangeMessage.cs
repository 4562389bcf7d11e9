using System.Collections.Generic;

using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.API
{
	/// <summary>
	/// Represents a cross-platform immutable message that contains which new sync tokens and what changed sync tokens were updated.
	/// </summary>
	public class SyncTokensChangeMessage : PhoenixMessage
	{
		/// <summary>
		/// Gets the new tokens.
		/// </summary>
		/// <value>The new tokens.</value>
		public List<UserCatalog> NewTokens {
			get;
			private set;
		}

		/// <summary>
		/// Gets the changed tokens.
		/// </summary>
		/// <value>The changed tokens.</value>
		public List<UserCatalog> ChangedTokens {
			get;
			private set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncTokensChangeMessage"/> class.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="newTokens">New Tokens.</param>
		/// <param name="changedTokens">Changed Tokens.</param>
		public SyncTokensChangeMessage (object sender, List<UserCatalog> newTokens, List<UserCatalog> changedTokens) : base (sender)
		{
			// The lists are stored by reference, so this message holds the same list objects the
			// caller passed in.
			NewTokens = newTokens;
			ChangedTokens = changedTokens;
		}
	}
}
