namespace Phoenix.Core
{
    public partial interface IPhxPopoverViewModel
    {
    }
}
