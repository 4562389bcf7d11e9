namespace Phoenix.Core
{
    /// <summary>
    /// Receives typed analytics events, such as an error shown to the user.
    /// </summary>
    public partial interface IPhxEventAnalytics
    {
        void LogEvent(object analyticsEvent);
    }
}
