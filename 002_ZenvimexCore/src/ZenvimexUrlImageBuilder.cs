namespace Zenvimex.Core
{
    public class ZenvimexUrlImageBuilder
    {
    }
}
