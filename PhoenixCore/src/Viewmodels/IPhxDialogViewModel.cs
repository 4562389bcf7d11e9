namespace Phoenix.Core
{
    public interface IPhxDialogViewModel
    {
    }
}
