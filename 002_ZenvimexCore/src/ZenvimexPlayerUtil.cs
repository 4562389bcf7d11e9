namespace Zenvimex.Core
{
    public class ZenvimexPlayerUtil
    {
    }
}
