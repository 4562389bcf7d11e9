using System;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Base updater: passes the updates its subclasses trigger to the catalog that started it. On
    /// its own (as for a row with no schedule and no type) it never triggers.
    /// </summary>
    public partial class PhxCatalogUpdater : IPhxCatalogUpdater
    {
        private readonly object _lock = new object();
        private Action<PhxCatalogChangeReason, object> _updateTriggered;
        private bool _finished;

        /// <param name="updateIntervalSecs">The interval between scheduled updates in seconds;
        /// zero or less means none.</param>
        public PhxCatalogUpdater(double updateIntervalSecs)
        {
            UpdateIntervalSecs = updateIntervalSecs;
        }

        public double UpdateIntervalSecs { get; private set; }

        protected bool IsStarted
        {
            get
            {
                lock (_lock)
                {
                    return _updateTriggered != null && !_finished;
                }
            }
        }

        public virtual void Start(Action<PhxCatalogChangeReason, object> updateTriggered)
        {
            lock (_lock)
            {
                if (_finished)
                {
                    return;
                }
                _updateTriggered = updateTriggered;
            }
        }

        public virtual void Finish()
        {
            lock (_lock)
            {
                _finished = true;
                _updateTriggered = null;
            }
        }

        /// <summary>
        /// Tells the catalog to update; does nothing before Start or after Finish.
        /// </summary>
        protected void TriggerUpdate(PhxCatalogChangeReason reason, object context)
        {
            Action<PhxCatalogChangeReason, object> updateTriggered;
            lock (_lock)
            {
                updateTriggered = _finished ? null : _updateTriggered;
            }

            updateTriggered?.Invoke(reason, context);
        }
    }
}
