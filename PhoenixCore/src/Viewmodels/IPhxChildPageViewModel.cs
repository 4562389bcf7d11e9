namespace Phoenix.Core
{
    public partial interface IPhxChildPageViewModel
    {
    }
}
