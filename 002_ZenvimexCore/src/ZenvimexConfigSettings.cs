/*
 * Loads IPAddressV6 from the API's client config on reload and gives up after 3000 ms; persisting
 * does nothing.
 */
using System;
using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class ZenvimexConfigSettings : IConfigSettings, ISettings
	{
		readonly IZenvimexAPIService _apiService;

		const int CLIENT_CONFIG_API_TIMEOUT_MS = 3000;

		public string IPAddressV6 {
			get;
			set;
		}

		public ZenvimexConfigSettings (IZenvimexAPIService apiService)
		{
			_apiService = apiService;
		}

		public async Task ReloadAsync()
		{
			// Timeout if call longer than cold-start timeout - discard response and proceed (connection assumed as poor) 
			ZenvimexClientConfig clientConfig = await _apiService.FetchClientConfig()
				.AwaitWithTimeout (TimeSpan.FromMilliseconds(CLIENT_CONFIG_API_TIMEOUT_MS), null);

			// A timed-out fetch yields null, so the previous IPAddressV6 is kept rather than
			// cleared.
			if (clientConfig != null) {
				IPAddressV6 = clientConfig.NetworkAddressV6;
			}
		}

		public async Task PersistAsync()
		{
		}
	}
}
