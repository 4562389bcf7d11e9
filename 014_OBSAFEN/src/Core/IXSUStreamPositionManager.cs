/*
 * Declares a contract holding player position and duration and exposing ad and content positions.
 * HandleCuepointStateChanged matches the CuepointStateChanged event-handler signature, so it can
 * be subscribed directly.
 */
using System;
using System.Collections.Generic;

namespace OBSAFEN.Core
{
	public interface IXSUStreamPositionManager
	{
		TimeSpan PlayerDuration { get; set; }
		TimeSpan PlayerPosition { get; set; }
		TimeSpan AdPosition { get; }
		TimeSpan ContentPosition { get; }
		TimeSpan ContentDuration { get; }
		void Configure(List<MELVOTRACuePoint> cuepoints);
		void Reset();
		void HandleCuepointStateChanged(object sender, MELVOTRACuepointStateChangedArgs args);
		void SeekComplete(TimeSpan playerPosition);
	}
}
