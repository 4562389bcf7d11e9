namespace Phoenix.Core
{
    public partial class ClassificationCategory
    {
    }
}
