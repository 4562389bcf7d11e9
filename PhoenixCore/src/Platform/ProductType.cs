namespace Phoenix.Core
{
    public enum ProductType
    {
    }
}
