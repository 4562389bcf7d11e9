namespace Phoenix.Core
{
    /// <summary>
    /// The app's copy: every on-screen string and error text the setup bundle delivers, by id.
    /// A lookup always gives a text; for an id the copy lacks it has IdFailure set.
    /// </summary>
    public partial interface IAppCopyManager
    {
        /// <summary>
        /// Screen copy by id; error texts are searched when the screen copy lacks the id.
        /// </summary>
        IFormattedText GetCopy(string id);

        /// <summary>
        /// Error text by id (error code, or code plus "_title" and the like); the screen copy is
        /// searched when the error texts lack the id.
        /// </summary>
        IFormattedText GetErrorCopy(string id);
    }
}
