namespace Phoenix.Core
{
    /// <summary>
    /// A theme colour: the key it is registered under (null for a fixed colour) and its value.
    /// </summary>
    public partial interface IPhxColorResource
    {
        string Key { get; }

        Color Value { get; }
    }
}
