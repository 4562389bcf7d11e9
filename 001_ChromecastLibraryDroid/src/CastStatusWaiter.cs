/*
 * Turns cast status events into a one-time yes/no answer on whether playback started. The
 * constructor subscribes to the service's status event. The first Connected, PlayingIdle or Error
 * status completes the shared completion source with false, and the first Paused or Playing status
 * completes it with true. The handler then clears the source and unsubscribes, so later events
 * change nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Phoenix.Core;

namespace ChromecastLibrary.Droid
{
    class CastStatusWaiter
    {
        ChromeCastService Cast;
        public TaskCompletionSource<bool> CastLoadComplete { get; private set; }
        SemaphoreSlim CastLoadSemaphore;
        public CastStatusWaiter(ChromeCastService service)
        {
            CastLoadComplete = new TaskCompletionSource<bool>();
            CastLoadSemaphore = new SemaphoreSlim(1, 1);
            Cast = service;
            Cast.CastStatusChanged += Cast_CastStatusChanged;
        }

        async void Cast_CastStatusChanged(object sender, CastStatus e)
        {
            switch (e)
            {
                case CastStatus.Connected:
                case CastStatus.PlayingIdle:
                case CastStatus.Error:
                    {
                        // The semaphore lets only one handler at a time check and clear the
                        // source, so exactly one status decides the result.
                        CastLoadSemaphore.Wait();

                        if (CastLoadComplete != null)
                        {
                            CastLoadComplete.TrySetResult(false);
                            CastLoadComplete = null;
                            Cleanup();
                        }

                        CastLoadSemaphore.Release();

                        break;
                    }

                case CastStatus.Paused:
                case CastStatus.Playing:
                    {
                        CastLoadSemaphore.Wait();

                        if (CastLoadComplete != null)
                        {
                            CastLoadComplete.TrySetResult(true);
                            CastLoadComplete = null;
                            Cleanup();
                        }

                        CastLoadSemaphore.Release();

                        break;
                    }
            }
        }

        void Cleanup()
        {
            if (Cast != null)
            {
                Cast.CastStatusChanged -= Cast_CastStatusChanged;
                Cast = null;
            }
        }

        public async Task<bool> WaitForPlayStartOrFail(TimeSpan timeout)
        {
            if (CastLoadComplete != null)
            {
                // The task is read before awaiting, so clearing the property later does not affect
                // a caller already waiting.
                return await CastLoadComplete.Task.AwaitWithTimeout(timeout, false);
            }

            // Reached when a status arrived before this call, so even an earlier Playing is
            // reported as false.
            return false;
        }
    }
}
