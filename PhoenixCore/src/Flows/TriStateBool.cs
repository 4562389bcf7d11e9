namespace Phoenix.Core
{
    public enum TriStateBool
    {
    }
}
