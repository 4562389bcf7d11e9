namespace Phoenix.Core
{
    public enum ErrorCategoryConstants
    {
    }
}
