namespace Zenvimex.Core
{
    public partial class ApplicationSnapshot
    {
    }
}
