namespace Phoenix.Core
{
    public struct Color
    {
    }
}
