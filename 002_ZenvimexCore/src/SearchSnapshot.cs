namespace Zenvimex.Core
{
    /// <summary>
    /// A search, as sent with an analytics event.
    /// </summary>
    public partial class SearchSnapshot
    {
        public string SearchTerm { get; set; }
        public int ResultCount { get; set; }
    }
}
