using System;

namespace Phoenix.Core
{
    /// <summary>
    /// A one-shot countdown the platform provides: configure it with
    /// <see cref="WithElapsedAction"/> and <see cref="Create"/>, then <see cref="Start"/> it;
    /// <see cref="Cancel"/> stops it before it elapses.
    /// </summary>
    public partial interface IPhxCountdownTimer
    {
        /// <summary>The action run when the countdown reaches zero.</summary>
        IPhxCountdownTimer WithElapsedAction(Action elapsedAction);

        /// <summary>
        /// Sets up a countdown of <paramref name="millisInFuture"/> ms, ticking every
        /// <paramref name="countDownIntervalMS"/> ms; <paramref name="name"/> identifies it in logs.
        /// </summary>
        IPhxCountdownTimer Create(int millisInFuture, int countDownIntervalMS, string name);

        void Start();

        void Cancel();
    }
}
