namespace Phoenix.Core
{
    public partial class BaseData
    {
    }
}
