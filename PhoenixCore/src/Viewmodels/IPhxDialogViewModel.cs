namespace Phoenix.Core
{
    public partial interface IPhxDialogViewModel
    {
    }
}
