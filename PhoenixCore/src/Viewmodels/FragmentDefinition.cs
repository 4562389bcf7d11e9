namespace Phoenix.Core
{
    public partial class FragmentDefinition
    {
    }
}
