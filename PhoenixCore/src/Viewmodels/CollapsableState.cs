namespace Phoenix.Core
{
    public class CollapsableState
    {
    }
}
