namespace Phoenix.Core
{
    /// <summary>
    /// Published when an alarm set on the time service goes off; <see cref="PhoenixMessage.Tag"/>
    /// holds the tag the alarm was set with.
    /// </summary>
    public partial class AlarmMessage : PhoenixMessage
    {
        public AlarmMessage(object sender, string tag, object context = null)
            : base(sender, context, tag)
        {
        }
    }
}
