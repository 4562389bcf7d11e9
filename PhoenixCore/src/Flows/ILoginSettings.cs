namespace Phoenix.Core
{
    public partial interface ILoginSettings
    {
    }
}
