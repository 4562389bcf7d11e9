namespace Phoenix.Core
{
    public class BaseData
    {
    }
}
