/*
 * Supplies this app's list of content classification codes to the content discovery configuration.
 */
using System.Collections.Generic;

namespace Zenvimex.Go.Core
{
    public class GoContentDiscoveryConfig : ContentDiscoveryConfig
    {
        protected override IList<string> ContentDiscoveryClassificationsGet()
		{
			return new List<string>() { "R", "MA 15+", "M", "PG", "E", "G" };
		}
    }
}
