/*
 * Declares a contract for tracking a list of cue points against a player's position and duration,
 * and raising CuepointStateChanged when a cue point's state changes.
 */
using System;
using System.Collections.Generic;

namespace OBSAFEN.Core
{
	public interface IXSUCuepointManager
	{
		event EventHandler<MELVOTRACuepointStateChangedArgs> CuepointStateChanged;
		TimeSpan PlayerDuration { get; set; }
		void RegisterCuepoints(List<MELVOTRACuePoint> cuepoints);
		void DeregisterCuepoints(List<MELVOTRACuePoint> cuepointsToRemove);
		void ClearCuepointList();
		void OnPlayerPositionChanged(TimeSpan playerPosition);
		void UpdateCuepointPendingAtPosition(TimeSpan targetPosition);
	}
}
