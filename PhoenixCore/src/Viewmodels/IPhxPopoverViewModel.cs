namespace Phoenix.Core
{
    public interface IPhxPopoverViewModel
    {
    }
}
