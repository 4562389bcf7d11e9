namespace Phoenix.Core
{
    public interface IParentalFlow
    {
    }
}
