namespace Zenvimex.Core
{
    public class ZenvimexImageSourceType
    {
    }
}
