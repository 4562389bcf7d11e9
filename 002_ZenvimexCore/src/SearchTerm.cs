namespace Zenvimex.Core
{
    /// <summary>
    /// A search term: a suggestion the search service offered for what the user typed, or a
    /// search the user made.
    /// </summary>
    public partial class SearchTerm : ISearchTerm
    {
        public SearchTerm(string queryTerm, string term, double score, string field, string programId, int index)
        {
            QueryTerm = queryTerm;
            Term = term;
            Score = score;
            Field = field;
            ProgramId = programId;
            Index = index;
        }

        /// <summary>
        /// What the user had typed when the term was suggested.
        /// </summary>
        public string QueryTerm { get; private set; }

        /// <summary>
        /// The term itself, as shown and searched for.
        /// </summary>
        public string Term { get; private set; }

        /// <summary>
        /// How well the term matches what was typed; higher is better.
        /// </summary>
        public double Score { get; private set; }

        /// <summary>
        /// The field the term was found in, such as a title or a person.
        /// </summary>
        public string Field { get; private set; }

        /// <summary>
        /// The programme the term leads to; empty when it leads to no single programme.
        /// </summary>
        public string ProgramId { get; private set; }

        /// <summary>
        /// The 1-based position of the suggestion in the service's list.
        /// </summary>
        public int Index { get; private set; }
    }
}
