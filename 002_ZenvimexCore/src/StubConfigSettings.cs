/*
 * Config settings whose reload clears IPAddressV6 to null and whose persist does nothing.
 */
using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class StubConfigSettings : IConfigSettings, ISettings
	{
		public string IPAddressV6 {
			get;
			set;
		}

		public async Task ReloadAsync()
		{
			IPAddressV6 = null;
		}

		public async Task PersistAsync()
		{
		}
	}
}
