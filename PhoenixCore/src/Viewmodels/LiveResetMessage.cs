namespace Phoenix.Core
{
    /// <summary>
    /// Tells live screens to drop their current live state before a new live player is shown.
    /// </summary>
    public partial class LiveResetMessage : PhoenixMessage
    {
        public LiveResetMessage(object sender, object context = null, string tag = null)
            : base(sender, context, tag)
        {
        }
    }
}
