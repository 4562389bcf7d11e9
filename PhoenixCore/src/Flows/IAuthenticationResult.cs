namespace Phoenix.Core
{
    /// <summary>
    /// The outcome of a sign-in, renewal or sign-out request.
    /// </summary>
    public partial interface IAuthenticationResult : IResult
    {
        /// <summary>
        /// True for the renewal of an existing sign-in.
        /// </summary>
        bool IsRenewal { get; }

        string ErrorCode { get; }
    }
}
