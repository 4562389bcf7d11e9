namespace Phoenix.Core
{
    public partial interface IApplicationProperties
    {
    }
}
