namespace Phoenix.Core
{
    public enum PhxPopoverType
    {
    }
}
