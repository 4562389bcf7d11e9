namespace Phoenix.Core
{
    public class PhxDimenResource
    {
    }
}
