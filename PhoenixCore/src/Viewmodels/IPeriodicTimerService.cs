namespace Phoenix.Core
{
    /// <summary>
    /// Publishes a <see cref="PeriodMinuteMessage"/> each time one of the enabled periods elapses.
    /// </summary>
    public partial interface IPeriodicTimerService
    {
        /// <summary>Enables exactly <paramref name="periods"/>; <see cref="PeriodFlags.None"/> stops the service.</summary>
        void SetPeriods(PeriodFlags periods);
    }
}
