namespace Phoenix.Core
{
    public class PhxViewModelLocator
    {
    }
}
