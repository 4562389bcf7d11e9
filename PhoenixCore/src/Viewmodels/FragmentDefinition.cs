namespace Phoenix.Core
{
    public class FragmentDefinition
    {
    }
}
