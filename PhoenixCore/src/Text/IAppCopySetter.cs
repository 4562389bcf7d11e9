namespace Phoenix.Core
{
    public partial interface IAppCopySetter
    {
    }
}
