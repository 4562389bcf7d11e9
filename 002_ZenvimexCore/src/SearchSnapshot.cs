namespace Zenvimex.Core
{
    /// <summary>
    /// A search, as sent with an analytics event: the term and the result category.
    /// </summary>
    public partial class SearchSnapshot
    {
        public string Term { get; set; }
        public string Category { get; set; }
    }
}
