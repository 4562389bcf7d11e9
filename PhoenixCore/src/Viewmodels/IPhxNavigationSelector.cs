namespace Phoenix.Core
{
    public partial interface IPhxNavigationSelector
    {
    }
}
