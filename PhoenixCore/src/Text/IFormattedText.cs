namespace Phoenix.Core
{
    public interface IFormattedText
    {
    }
}
