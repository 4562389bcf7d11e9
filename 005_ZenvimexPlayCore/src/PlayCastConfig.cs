/*
 * Supplies the Cast receiver application id as a fixed string.
 */
namespace Zenvimex.Play.Core
{
    public static class PlayCastConfig
    {
        public static string ReceiverApplicationId ()
        {
            return "CAST_RECEIVER_APP_ID";
        }
    }
}
