namespace Zenvimex.Core
{
    public class ZenvimexQueryDOptKeyPair
    {
    }
}
