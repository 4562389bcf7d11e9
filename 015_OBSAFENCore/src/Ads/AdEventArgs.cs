using System;

namespace OBSAFEN.Core.Ads
{
    /// <summary>
    /// Carries the kind of ad event that an IXSUClientSideAdAdapter broadcasts.
    /// </summary>
    public class AdEventArgs : EventArgs
    {
        public AdEvent Event { get; private set; }

        public AdEventArgs(AdEvent adEvent)
        {
            Event = adEvent;
        }
    }
}
