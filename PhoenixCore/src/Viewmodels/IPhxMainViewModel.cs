namespace Phoenix.Core
{
    public partial interface IPhxMainViewModel
    {
    }
}
