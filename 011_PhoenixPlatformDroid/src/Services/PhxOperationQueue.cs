using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform.Platform;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Runs operations one at a time, in the order they were queued, each by the handler
    /// registered for its kind.
    /// </summary>
    public interface IPhxOperationQueue<TType>
    {
        void RegisterOperation(TType type, Func<IPhxOperation<TType>, Task<bool>> handler);

        /// <summary>Completes with the handler's result once the operations before it have run; false for a kind with no handler.</summary>
        Task<bool> QueueOperation(IPhxOperation<TType> operation);
    }

    /// <summary>
    /// An operation queue: an operation waits for the one before it to finish; a failing handler
    /// is traced and its operation reports false, and the queue goes on.
    /// </summary>
    public class PhxOperationQueue<TType> : IPhxOperationQueue<TType>
    {
        private readonly Dictionary<TType, Func<IPhxOperation<TType>, Task<bool>>> _handlers = new Dictionary<TType, Func<IPhxOperation<TType>, Task<bool>>>();
        private readonly SemaphoreSlim _turn = new SemaphoreSlim(1, 1);

        public void RegisterOperation(TType type, Func<IPhxOperation<TType>, Task<bool>> handler)
        {
            lock (_handlers)
            {
                _handlers[type] = handler;
            }
        }

        public async Task<bool> QueueOperation(IPhxOperation<TType> operation)
        {
            Func<IPhxOperation<TType>, Task<bool>> handler;
            lock (_handlers)
            {
                if (operation == null || !_handlers.TryGetValue(operation.Type, out handler))
                {
                    return false;
                }
            }

            await _turn.WaitAsync();
            try
            {
                return await handler(operation);
            }
            catch (Exception ex)
            {
                MvxTrace.Error("The {0} operation failed: {1}", operation.Type, ex);
                return false;
            }
            finally
            {
                _turn.Release();
            }
        }
    }
}
