namespace Zenvimex.Core
{
    public class ApplicationSnapshot
    {
    }
}
