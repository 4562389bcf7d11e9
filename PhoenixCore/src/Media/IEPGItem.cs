namespace Phoenix.Core
{
    public interface IEPGItem
    {
    }
}
