namespace Phoenix.Core
{
    /// <summary>
    /// The outcome of checking entitlements for playback: which check failed (or Success), and
    /// whether a PIN had to be entered on the way.
    /// </summary>
    public partial class EntitlementResult
    {
        public EntitlementResultCode Code { get; set; }

        public bool WasPinAuthorisationRequired { get; set; }
    }
}
