/*
 * Provides a mutual-exclusion lock that can be awaited: LockAsync waits on a semaphore created
 * with a count of one and yields a releaser whose Dispose frees the slot, so a using block around
 * the awaited releaser bounds the critical section.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace OBSAFEN.Core
{
	public class MELVOTRAAsyncLock
	{
		private readonly MELVOTRAAsyncSemaphore m_semaphore;
		private readonly Task<MELVOTRAReleaser> m_releaser;

		public MELVOTRAAsyncLock()
		{
			m_semaphore = new MELVOTRAAsyncSemaphore(1);
			m_releaser = Task.FromResult(new MELVOTRAReleaser(this));
		}

		public Task<MELVOTRAReleaser> LockAsync()
		{
			var wait = m_semaphore.WaitAsync();
			// When the wait completes at once, the cached finished task is returned and nothing
			// new is allocated; otherwise a continuation creates the releaser after the slot is
			// granted.
			return wait.IsCompleted ?
				m_releaser :
				wait.ContinueWith((_, state) => new MELVOTRAReleaser((MELVOTRAAsyncLock)state),
					this, CancellationToken.None,
					TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
		}

		public struct MELVOTRAReleaser : IDisposable
		{
			private readonly MELVOTRAAsyncLock m_toRelease;

			internal MELVOTRAReleaser(MELVOTRAAsyncLock toRelease) { m_toRelease = toRelease; }

			public void Dispose()
			{
				// A default-constructed releaser holds no lock, so disposing it does nothing.
				if (m_toRelease != null)
					m_toRelease.m_semaphore.Release();
			}
		}
	}
}
