namespace Zenvimex.Core
{
    public partial class ZenvimexQueryDOptKeyPair
    {
    }
}
