namespace Phoenix.Core
{
    public partial class PhxViewModelLocator
    {
    }
}
