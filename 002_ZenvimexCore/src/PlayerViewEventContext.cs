/*
 * Holds the completion fraction and asset for a player view event.
 */
namespace Zenvimex.Core
{
    public class PlayerViewEventContext
    {
        public double Completion;
        public AssetBase Asset;
        public PlayerViewEventContext()
        {
        }


    }
}
