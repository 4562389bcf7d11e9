namespace Phoenix.Core
{
    /// <summary>
    /// A theme size (font sizes and the like) in device-independent units: the key it is
    /// registered under (null for a fixed size) and its value.
    /// </summary>
    public partial interface IPhxDimenResource
    {
        string Key { get; }

        float Value { get; }
    }
}
