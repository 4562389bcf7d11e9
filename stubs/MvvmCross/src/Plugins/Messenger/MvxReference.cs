// Stand-in for MvvmCross 5 (MvvmCross.Plugins.Messenger): how the messenger holds a subscriber's action.
namespace MvvmCross.Plugins.Messenger
{
    public enum MvxReference
    {
        /// <summary>The subscription lives as long as its token is referenced.</summary>
        Weak,

        /// <summary>The subscription lives until it is unsubscribed.</summary>
        Strong
    }
}
