using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Tells any open sign-in screen to end without signing in, because sign-in finished
    /// elsewhere or is no longer wanted.
    /// </summary>
    public partial class EndLoginMessage : MvxMessage
    {
        public EndLoginMessage(object sender)
            : base(sender)
        {
        }
    }
}
