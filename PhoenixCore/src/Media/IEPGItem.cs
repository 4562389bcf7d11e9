namespace Phoenix.Core
{
    public partial interface IEPGItem
    {
    }
}
