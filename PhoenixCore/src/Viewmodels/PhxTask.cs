using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// Helpers to run work off or on the main thread. Failures are traced rather than left
    /// unobserved; the returned task still carries them for a caller that awaits.
    /// </summary>
    public partial class PhxTask
    {
        /// <summary>Runs <paramref name="action"/> on a pool thread.</summary>
        public static Task RunOnBackground(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            return Observe(Task.Run(action));
        }

        /// <summary>Runs <paramref name="function"/> on a pool thread and completes when its task does.</summary>
        public static Task RunOnBackground(Func<Task> function)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }

            return Observe(Task.Run(function));
        }

        /// <summary>
        /// Runs <paramref name="action"/> through the registered main-thread dispatcher; with no
        /// dispatcher registered (no UI host) it runs on the calling thread.
        /// </summary>
        public static Task RunOnMainThread(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            return RunOnMainThread(() =>
            {
                action();
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Starts <paramref name="function"/> on the main thread; the returned task completes when
        /// the function's task does.
        /// </summary>
        public static Task RunOnMainThread(Func<Task> function)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }

            var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Action run = async () =>
            {
                try
                {
                    await function();
                    completion.TrySetResult(true);
                }
                catch (Exception ex)
                {
                    completion.TrySetException(ex);
                }
            };

            IMvxMainThreadDispatcher dispatcher;
            if (Mvx.TryResolve(out dispatcher))
            {
                if (!dispatcher.RequestMainThreadAction(run, false))
                {
                    completion.TrySetException(new InvalidOperationException("The main thread dispatcher refused the action"));
                }
            }
            else
            {
                run();
            }

            return Observe(completion.Task);
        }

        /// <summary>
        /// Waits for <paramref name="task"/> at most <paramref name="timeout"/>. On time-out
        /// <paramref name="timeoutAction"/> runs and <paramref name="timeoutValue"/> is returned;
        /// <paramref name="closure"/> runs afterwards in either case.
        /// </summary>
        public static async Task<T> AwaitWithTimeout<T>(Task<T> task, TimeSpan timeout, T timeoutValue, Func<Task> closure = null, Func<Task> timeoutAction = null)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            try
            {
                var completed = await Task.WhenAny(task, Task.Delay(timeout)).ConfigureAwait(false);
                if (completed == task)
                {
                    return await task.ConfigureAwait(false);
                }

                if (timeoutAction != null)
                {
                    await timeoutAction().ConfigureAwait(false);
                }

                return timeoutValue;
            }
            finally
            {
                if (closure != null)
                {
                    await closure().ConfigureAwait(false);
                }
            }
        }

        private static Task Observe(Task task)
        {
            task.ContinueWith(
                t => MvxTrace.Error("PhxTask failed: {0}", t.Exception?.GetBaseException()),
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
            return task;
        }
    }

    public static class PhxTaskExtensions
    {
        /// <summary>
        /// The task's result, or <paramref name="timeoutValue"/> when it takes longer than
        /// <paramref name="timeout"/>.
        /// </summary>
        public static Task<T> AwaitWithTimeout<T>(this Task<T> task, TimeSpan timeout, T timeoutValue)
        {
            return PhxTask.AwaitWithTimeout(task, timeout, timeoutValue);
        }
    }
}
