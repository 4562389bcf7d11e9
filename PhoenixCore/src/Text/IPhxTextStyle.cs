namespace Phoenix.Core.Theme.Styles
{
    public partial interface IPhxTextStyle
    {
    }
}
