namespace Phoenix.Core
{
    /// <summary>
    /// What a PIN flow does. SET, CHANGE and VERIFY are the three operations of the PIN screen
    /// itself; the others name why a caller asks for the PIN and map onto them: Set to SET,
    /// ParentalChange to CHANGE, and Verify, Validate, ValidateEnteredPin and UnlockAccess to
    /// VERIFY.
    /// </summary>
    public enum PinFlowOperation
    {
        SET,
        CHANGE,
        VERIFY,
        Set,
        Verify,
        Validate,
        ValidateEnteredPin,
        ParentalChange,
        UnlockAccess
    }
}
