namespace Phoenix.Core
{
    public partial interface ISetupBundle
    {
    }
}
