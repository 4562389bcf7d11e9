namespace OBSAFEN.Core.Ads
{
    /// <summary>
    /// Wraps the implementation-specific view that an ad adapter draws its ads into.
    /// </summary>
    public class AdViewPlayerContext
    {
        public object View { get; private set; }

        public AdViewPlayerContext(object view)
        {
            View = view;
        }
    }
}
