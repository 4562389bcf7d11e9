/*
 * Android players get a status kept under a lock, the four player events with protected raisers,
 * and a way to run work on the main looper. Subclasses change the status only through SetStatus.
 * SetStatus swaps the status under the lock and raises StateChanged after leaving it, so handlers
 * can read Status without blocking on the lock. ReportError raises Error before the status moves
 * to STOPPED, so Error handlers still see the old status.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V4.App;
using OBSAFEN.Core;

namespace OBSAFEN.Droid
{
    /// <summary>
    /// What the Android players share: each is a fragment (the player view hosts it and shows its
    /// view) that works on the main thread, whatever thread calls it, and keeps its status, raising
    /// StateChanged on every change.
    /// </summary>
    public abstract class MELVOTRADroidPlayer : Fragment
    {
        readonly object _lock = new object();
        MELVOTRAPlayerStatus _status = MELVOTRAPlayerStatus.INACTIVE;

        protected MELVOTRADroidPlayer()
        {
            MainHandler = new Handler(Looper.MainLooper);
        }

        protected Handler MainHandler { get; }

        public MELVOTRAPlayerStatus Status
        {
            get { lock (_lock) { return _status; } }
        }

        public MELVOTRAVideoItem CurrentItem { get; protected set; }

        public event EventHandler<MELVOTRAPlayerStateChangedEventArgs> StateChanged;
        public event EventHandler<MELVOTRAPlayerErrorEventArgs> Error;
        public event EventHandler StreamPositionChanged;
        public event EventHandler StreamDurationChanged;

        protected void SetStatus(MELVOTRAPlayerStatus status)
        {
            MELVOTRAPlayerStatus old;
            lock (_lock)
            {
                old = _status;
                // A repeated status is dropped, so StateChanged never reports equal old and new
                // values.
                if (old == status)
                {
                    return;
                }
                _status = status;
            }

            // Setting PLAYING while PAUSED raises one event with PAUSED as old and PLAYING as new.
            // A handler that sets the status again starts its own change after this one is stored.
            StateChanged?.Invoke(this, new MELVOTRAPlayerStateChangedEventArgs(old, status));
        }

        /// <summary>
        /// Reports the error and stops.
        /// </summary>
        protected void ReportError(string errorCode, string message, Exception exception = null)
        {
            Error?.Invoke(this, new MELVOTRAPlayerErrorEventArgs(errorCode, message, MELVOTRASeverity.ERROR, exception));
            SetStatus(MELVOTRAPlayerStatus.STOPPED);
        }

        protected void RaiseStreamPositionChanged()
        {
            StreamPositionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseStreamDurationChanged()
        {
            StreamDurationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the call on the main thread: at once when called there, else through its queue.
        /// </summary>
        protected Task<T> OnMainThread<T>(Func<T> call)
        {
            // On the main thread the call runs inline, and an exception it throws reaches the
            // caller at once instead of landing in the task.
            if (MainHandler.Looper.IsCurrentThread)
            {
                return Task.FromResult(call());
            }

            // Code awaiting the task does not resume inside the posted callback on the main
            // thread.
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            MainHandler.Post(() =>
            {
                try
                {
                    done.SetResult(call());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task;
        }

        protected Task OnMainThread(Action call)
        {
            return OnMainThread(() =>
            {
                call();
                return true;
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dropping the subscribers keeps a disposed player from calling its handlers or
                // keeping them alive.
                StateChanged = null;
                Error = null;
                StreamPositionChanged = null;
                StreamDurationChanged = null;
            }

            base.Dispose(disposing);
        }
    }
}
