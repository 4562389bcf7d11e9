namespace Phoenix.Core
{
    /// <summary>
    /// None opens the parental settings behind the PIN; the others set up a PIN on the fly.
    /// </summary>
    public enum ParentalOperation
    {
        None,
        SetupPin,
        InitialSet
    }
}
