namespace Zenvimex.Core
{
    public class CIQDevice
    {
    }
}
