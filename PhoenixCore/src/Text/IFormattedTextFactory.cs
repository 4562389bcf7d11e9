namespace Phoenix.Core
{
    public partial interface IFormattedTextFactory
    {
    }
}
