namespace Phoenix.Core
{
    public partial interface IParentalResult
    {
    }
}
