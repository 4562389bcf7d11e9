namespace Phoenix.Core
{
    public partial interface ISettings
    {
    }
}
