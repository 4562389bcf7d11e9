namespace Phoenix.Core
{
    public class ClassificationCategory
    {
    }
}
