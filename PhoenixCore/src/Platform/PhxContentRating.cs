namespace Phoenix.Core
{
    /// <summary>
    /// One content rating as a product presents it: the code the server uses, its place in the
    /// order of ratings, and how it is shown.
    /// </summary>
    public partial class PhxContentRating
    {
        public string ApiValue { get; set; }

        /// <summary>
        /// Higher values are more restrictive; negative means not rated.
        /// </summary>
        public int RatingValue { get; set; }

        public IFormattedText DisplayValue { get; set; }

        /// <summary>
        /// Whether the rating is shown to the user at all.
        /// </summary>
        public bool Presentable { get; set; }

        public ImageInfo Image { get; set; }
    }
}
