namespace Phoenix.Core
{
    public partial interface IEPGService
    {
    }
}
