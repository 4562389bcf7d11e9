namespace Phoenix.Core
{
    /// <summary>
    /// The outcome of a parental PIN or level request.
    /// </summary>
    public partial interface IParentalResult : IResult
    {
    }
}
