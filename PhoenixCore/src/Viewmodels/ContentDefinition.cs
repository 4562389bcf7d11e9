namespace Phoenix.Core
{
    public class ContentDefinition
    {
    }
}
