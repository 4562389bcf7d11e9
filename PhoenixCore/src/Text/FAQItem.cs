namespace Phoenix.Core
{
    public partial class FAQItem
    {
    }
}
