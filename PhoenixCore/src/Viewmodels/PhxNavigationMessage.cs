namespace Phoenix.Core
{
    /// <summary>
    /// Published by the navigation service after it has navigated; <see cref="Target"/> is the
    /// route (name and query) of the screen now shown.
    /// </summary>
    public partial class PhxNavigationMessage : PhoenixMessage
    {
        public PhxNavigationMessage(object sender, string target, object context = null, string tag = null)
            : base(sender, context, tag)
        {
            Target = target;
        }

        public string Target { get; private set; }
    }
}
