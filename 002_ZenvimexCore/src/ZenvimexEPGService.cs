namespace Zenvimex.Core
{
    public partial class ZenvimexEPGService
    {
    }
}
