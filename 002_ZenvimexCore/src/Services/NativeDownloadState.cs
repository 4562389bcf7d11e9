/*
 * Serializable states numbered from zero in declaration order, so inserting a member renumbers the
 * later ones; Initial is the default value.
 */
using System;
using Phoenix.Core;

namespace Zenvimex.Core.Services
{
    [Serializable]
	public enum NativeDownloadState
	{
		Initial,
		Cancelled,
		ResumeInProgress,
		Started,
		Resumed,
		CancelInProgress,
		Completed,
		Downloading,
		Error,
		Paused,
		PauseInProgress,
		Queued,
		Ready
	}
}
