namespace Phoenix.Core
{
    /// <summary>
    /// The kind of value an input dialog asks for, which picks the keyboard.
    /// </summary>
    public enum InputType
    {
        Text,
        InputIdentifier
    }
}
