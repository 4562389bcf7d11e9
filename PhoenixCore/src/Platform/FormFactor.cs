namespace Phoenix.Core
{
    public enum FormFactor
    {
    }
}
