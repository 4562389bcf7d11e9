namespace Phoenix.Core
{
    public partial interface IParentalFlow
    {
    }
}
