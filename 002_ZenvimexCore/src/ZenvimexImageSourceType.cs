namespace Zenvimex.Core
{
    public partial class ZenvimexImageSourceType
    {
    }
}
