using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OBSAFEN.Core
{
	/// <summary>
	/// A semaphore that callers wait on asynchronously; waiters are let in in the order they came.
	/// </summary>
	public class MELVOTRAAsyncSemaphore
	{
		private static readonly Task s_completed = Task.FromResult(true);
		private readonly Queue<TaskCompletionSource<bool>> m_waiters = new Queue<TaskCompletionSource<bool>>();
		private int m_currentCount;

		public MELVOTRAAsyncSemaphore(int initialCount)
		{
			if (initialCount < 0)
				throw new ArgumentOutOfRangeException(nameof(initialCount));
			m_currentCount = initialCount;
		}

		public Task WaitAsync()
		{
			lock (m_waiters)
			{
				if (m_currentCount > 0)
				{
					--m_currentCount;
					return s_completed;
				}

				var waiter = new TaskCompletionSource<bool>();
				m_waiters.Enqueue(waiter);
				return waiter.Task;
			}
		}

		public void Release()
		{
			TaskCompletionSource<bool> toRelease = null;
			lock (m_waiters)
			{
				if (m_waiters.Count > 0)
					toRelease = m_waiters.Dequeue();
				else
					++m_currentCount;
			}
			// The next waiter is let in outside the lock, so its continuation never runs under it.
			toRelease?.SetResult(true);
		}
	}
}
