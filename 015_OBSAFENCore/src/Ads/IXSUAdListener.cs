namespace OBSAFEN.Core.Ads
{
    /// <summary>
    /// Inherit this interface to allow an object to add itself as an IXSUClientSideAdAdapter
    /// implementation and listen for AdEventArgs events in the same way.
    /// </summary>
    public interface IXSUAdListener
    {
        /// <summary>
        /// Method for custom implementation to respond to ad events
        /// provided by a IXSUClientSideAdAdapter instance implementation.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="adEventArgs">Event arguments.</param>
        void OnClientSideAdEvent(object sender, AdEventArgs adEventArgs);
    }
}
