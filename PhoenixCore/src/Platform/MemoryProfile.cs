namespace Phoenix.Core
{
    public enum MemoryProfile
    {
    }
}
