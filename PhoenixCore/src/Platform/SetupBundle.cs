namespace Phoenix.Core
{
    public partial class SetupBundle
    {
    }
}
