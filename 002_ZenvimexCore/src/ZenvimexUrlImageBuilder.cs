namespace Zenvimex.Core
{
    public partial class ZenvimexUrlImageBuilder
    {
    }
}
