using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// The server's parental controls: the PIN and the highest rating allowed without it.
    /// </summary>
    public partial interface IParental
    {
        Task<IParentalResult> SetParentalPin(string pin, string loginToken, ClassificationCategory parentalLevel);

        Task<IParentalResult> SetParentalLevel(string loginToken, ClassificationCategory parentalLevel);

        Task<IParentalResult> ServerVerifyPin(string pin, string loginToken, ClassificationCategory parentalLevel);

        Task<IParentalResult> ResetParentalPin(string loginToken);
    }
}
