namespace Phoenix.Core
{
    public class PhxContentRating
    {
    }
}
