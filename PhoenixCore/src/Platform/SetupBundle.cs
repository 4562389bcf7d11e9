namespace Phoenix.Core
{
    public class SetupBundle
    {
    }
}
