namespace Phoenix.Core
{
    public partial interface IPhxViewModel
    {
    }
}
