using MvvmCross.Platform;

namespace Phoenix.Core
{
    public static partial class AnalyticsMessageExtensions
    {
        /// <summary>
        /// Starts an analytics message sent by <paramref name="sender"/> for the event
        /// <paramref name="eventId"/>, with a new builder from the container:
        /// <c>this.AnalyticsEventBuilderWithId("Startup").Publish()</c>.
        /// </summary>
        public static IAnalyticsMessageBuilder AnalyticsEventBuilderWithId(this object sender, string eventId)
        {
            return Mvx.Resolve<IAnalyticsMessageBuilder>()
                .WithSender(sender)
                .WithId(eventId);
        }
    }
}
