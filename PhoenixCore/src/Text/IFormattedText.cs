namespace Phoenix.Core
{
    public partial interface IFormattedText
    {
    }
}
