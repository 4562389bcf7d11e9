namespace Zenvimex.Core
{
    public partial class TerrestrialChannel
    {
    }
}
