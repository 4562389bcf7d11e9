namespace Phoenix.Core.Theme.Styles
{
    public interface IPhxTextStyle
    {
    }
}
