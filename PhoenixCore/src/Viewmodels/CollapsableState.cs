namespace Phoenix.Core
{
    public partial class CollapsableState
    {
    }
}
