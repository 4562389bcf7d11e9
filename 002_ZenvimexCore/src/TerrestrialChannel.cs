namespace Zenvimex.Core
{
    public class TerrestrialChannel
    {
    }
}
