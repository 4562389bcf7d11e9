namespace Phoenix.Core
{
    public enum MenuPresentationStyle
    {
    }
}
