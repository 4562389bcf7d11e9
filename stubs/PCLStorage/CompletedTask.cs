// Stand-in for PCLStorage: runs file system work at once and hands back a finished task.
using System;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Does the work on the calling thread and returns a finished task that holds its result or
    /// its exception, so blocking on .Result never waits for another thread.
    /// </summary>
    static class CompletedTask
    {
        public static Task<T> Run<T>(Func<T> work)
        {
            try
            {
                return Task.FromResult(work());
            }
            catch (Exception ex)
            {
                return Task.FromException<T>(ex);
            }
        }

        public static Task Run(Action work)
        {
            try
            {
                work();
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }
    }
}
