namespace Phoenix.Core
{
    public partial interface IApplicationSettings
    {
    }
}
