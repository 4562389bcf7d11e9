namespace Phoenix.Core
{
    public interface IFormattedTextFactory
    {
    }
}
