namespace Phoenix.Core
{
    public partial class ContentDefinition
    {
    }
}
