namespace Phoenix.Core
{
    /// <summary>
    /// Hands out resources that are easy to leak (timers) and keeps a weak record of them, so
    /// ones never given back can be found without the tracker keeping them alive.
    /// </summary>
    public partial interface IPhxResourceTracker
    {
        /// <summary>
        /// A new, stopped timer, recorded until it is released or collected.
        /// </summary>
        ITimer CreateWeakTrackedTimer();

        /// <summary>
        /// Drops the timer from the record. The caller still stops and disposes it.
        /// </summary>
        void ReleaseWeakTrackedTimer(ITimer timer);
    }
}
