namespace Zenvimex.Core
{
    public partial class ZenvimexPlayerUtil
    {
    }
}
