namespace Phoenix.Core
{
    /// <summary>
    /// Turns typed analytics events into analytics messages on the messenger, where the analytics
    /// service and its providers pick them up. An error shown to the viewer goes out under its
    /// event name with its error code and message; other events are not reported.
    /// </summary>
    public class PhxEventAnalytics : IPhxEventAnalytics
    {
        public void LogEvent(object analyticsEvent)
        {
            var errorShown = analyticsEvent as PhxErrorShownEvent;
            if (errorShown != null)
            {
                errorShown.AnalyticsEventBuilderWithId(errorShown.Name)
                    .WithErrorCode(errorShown.ErrorCode, errorShown.ErrorMessage)
                    .Publish();
            }
        }
    }
}
