namespace Phoenix.Core
{
    public interface IPhxChildPageViewModel
    {
    }
}
