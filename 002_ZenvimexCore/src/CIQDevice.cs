namespace Zenvimex.Core
{
    public partial class CIQDevice
    {
    }
}
