namespace Phoenix.Core
{
    public class FAQItem
    {
    }
}
