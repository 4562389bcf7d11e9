namespace Phoenix.Core
{
    /// <summary>
    /// Why an asset cannot be played now: nothing, the parental controls, or a missing entitlement.
    /// The upper-case names are the same states under the names the platform's converters use.
    /// </summary>
    public enum ContentBlockedState
    {
        None,
        NotBlocked = None,
        ParentalControls,
        PARENTAL_CONTROL = ParentalControls,
        NotEntitledNeedsSubscription,
        NOT_ENTITLED = NotEntitledNeedsSubscription
    }
}
