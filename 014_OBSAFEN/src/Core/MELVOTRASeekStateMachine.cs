/*
 * Tracks whether a seek is underway: STARTED or BUFFERING sets the flag, and ENDED clears it and
 * queues SeekEnded handlers. Because ENDED only acts while the flag is set, repeated ENDED calls
 * fire the event once.
 */
using System;
using System.Threading.Tasks;

namespace OBSAFEN.Core
{
	public class MELVOTRASeekStateMachine
	{
		public enum SeekState
		{
			STARTED,
			BUFFERING,
			ENDED
		}

		public bool SeekInProgress { get; private set; }

		SeekState _previousState { get; set; }

		public void SetState(SeekState state)
		{
			if(state == SeekState.STARTED || state == SeekState.BUFFERING)
			{
				SeekInProgress = true;
			}
			else if(state == SeekState.ENDED && SeekInProgress)
			{
				// The flag is cleared before handlers are queued, so a handler that reads
				// SeekInProgress sees false.
				SeekInProgress = false;
				if(SeekEnded != null)
				{
					foreach(EventHandler ev in SeekEnded.GetInvocationList())
					{
						// Each handler runs on the thread pool, so SetState returns without waiting
						// for handlers.
						var handler = ev;
						Task.Run(() => handler(this, EventArgs.Empty));
					}
				}
			}

			_previousState = state;
		}
		public event EventHandler SeekEnded;

		public MELVOTRASeekStateMachine()
		{
			SeekInProgress = false;
		}
	}
}
