namespace Phoenix.Core
{
    public partial interface IConfigSettings
    {
    }
}
