namespace Phoenix.Core
{
    /// <summary>
    /// The outcome of a server operation.
    /// </summary>
    public partial interface IResult
    {
        bool Success { get; }
    }
}
