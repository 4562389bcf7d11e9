namespace Zenvimex.Go.Core
{
    /// <summary>
    /// One page opened in the synopsis deck, kept so a page whose view was recycled can be shown
    /// again when the user goes back to it.
    /// </summary>
    public partial class SynopsisHistoryItem
    {
        public string Id { get; set; }

        public string Provider { get; set; }

        /// <summary>"True" or "False", as the navigation parameters carry it.</summary>
        public string IsLiveEvent { get; set; }

        public string SearchQueryId { get; set; }

        public string ShowId { get; set; }
    }
}
