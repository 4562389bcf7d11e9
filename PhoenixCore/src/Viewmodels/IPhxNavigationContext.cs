namespace Phoenix.Core
{
    public partial interface IPhxNavigationContext
    {
    }
}
