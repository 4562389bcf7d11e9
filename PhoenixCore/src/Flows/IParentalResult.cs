namespace Phoenix.Core
{
    public interface IParentalResult
    {
    }
}
