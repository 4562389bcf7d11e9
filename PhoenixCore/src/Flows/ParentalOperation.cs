namespace Phoenix.Core
{
    public enum ParentalOperation
    {
    }
}
