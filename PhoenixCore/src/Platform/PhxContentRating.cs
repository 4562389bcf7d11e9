namespace Phoenix.Core
{
    public partial class PhxContentRating
    {
    }
}
