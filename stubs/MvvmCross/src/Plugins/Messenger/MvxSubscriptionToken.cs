// Stand-in for MvvmCross 5 (MvvmCross.Plugins.Messenger): the token of a subscription, which keeps a
// weak subscription alive and unsubscribes when disposed.
using System;
using System.Threading;

namespace MvvmCross.Plugins.Messenger
{
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private Action _disposeMe;
        private readonly object[] _dependentObjects;

        /// <param name="dependentObjects">Held for as long as the token lives (the subscriber's action).</param>
        public MvxSubscriptionToken(Guid id, Action disposeMe, params object[] dependentObjects)
        {
            Id = id;
            _disposeMe = disposeMe;
            _dependentObjects = dependentObjects;
        }

        public Guid Id { get; private set; }

        public void Dispose()
        {
            Interlocked.Exchange(ref _disposeMe, null)?.Invoke();
        }
    }
}
