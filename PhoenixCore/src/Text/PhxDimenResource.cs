namespace Phoenix.Core
{
    public partial class PhxDimenResource
    {
    }
}
