/*
 * Extends ILoginSettings with settable values: the account provider, age and classification
 * limits, a channel-restriction switch with its codes, a native prompt, the watchlist count, and
 * download access, pin requirement and connection type.
 */
using Zenvimex.API.Authentication;
using Phoenix.Core;
using System.Collections.Generic;

namespace Zenvimex.Core
{
	public interface IZenvimexLoginSettings : ILoginSettings
	{
		AuthenticationProviderID AccountProvider { set; get; }
		AgePreferenceCategory AgePreferenceCategory { set; get; }
		ClassificationCategory ClassificationRestriction { set; get; }
		bool ChannelRestrictionsEnabled { set; get; }
		List<string> RestrictedChannelCodes { set; get; }
		string NativePrompt { set; get; }
		int WatchlistCount { set; get; }
		bool DownloadAccessEnabled { set; get; }
		bool DownloadRequirePin { set; get; }
		ConnectionType DownloadSupportedConnectionType { set; get; }
	}
}
