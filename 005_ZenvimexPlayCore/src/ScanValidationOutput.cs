/*
 * Holds the channel numbers, channel ids and region code from a postcode check, passed between
 * flow steps as JSON.
 */
using System.Collections.Generic;

namespace Zenvimex.Play.Core
{
    public class ScanValidationOutput
    {
        public IList<string> LCNs
        {
            get;
            set;
        }

        public IList<string> ChannelIds
        {
            get;
            set;
        }

        public string RegionCode
        {
            get;
            set;
        }
    }
}
