namespace Phoenix.Core
{
    public partial struct Color
    {
    }
}
