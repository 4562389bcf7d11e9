/*
 * Keeps a sorted cuepoint list and, on registration, merges runs of touching or overlapping time
 * spans into ad pods. On each position update it moves every cuepoint through INACTIVE, STARTING,
 * CURRENT and ENDING, and raises CuepointStateChanged with the whole list when any top-level state
 * changed. Normal updates edit the stored list in place, while pending updates work on clones, so
 * the event shows a preview without changing stored state. In range checks, negative start times
 * are measured back from PlayerDuration, and that case stays off while the duration is still
 * MinValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OBSAFEN.Core
{
	public class MELVOTRACuepointManager : IXSUCuepointManager
	{


		#region Members variables
		/// <summary>
		/// Point cuepoints that are not time spans are active within 200 ms either side of their
		/// start; a cuepoint at 10 000 ms is active from 9 800 to 10 200 ms inclusive.
		/// </summary>
		const int CUEPOINT_WINDOW_IN_MS = 200;
		List<MELVOTRACuePoint> _cuepoints;
		IXSUTrace _log;
		#endregion

		#region Public Events
		public event EventHandler<MELVOTRACuepointStateChangedArgs> CuepointStateChanged;
		#endregion

		#region Public properties
		public TimeSpan PlayerDuration { get; set;}

		#endregion
		#region Private helpers 

		//event distribution helper
		void OnCuepointStateChanged(List<MELVOTRACuePoint> updatedCuepoints, bool isAdPending = false)
		{
			// The event arguments and the log line are only built when there is a subscriber.
			if(CuepointStateChanged != null)
			{
				var eventArgs = new MELVOTRACuepointStateChangedArgs(updatedCuepoints, isAdPending);
				Log(string.Format("CuepointStateChanged number of cuepoint = {0}, {1}", eventArgs.Cuepoints.Count, string.Join(",", updatedCuepoints.Select(x => x.ToString()))));

				CuepointStateChanged(this, eventArgs);
			}
		}
		#endregion

		#region Constructors
		public MELVOTRACuepointManager(IXSUTrace log)
		{
			_cuepoints = new List<MELVOTRACuePoint>();
			// MinValue marks the duration as unknown, which turns off the negative-start case in
			// IsPositionWithinTimeRange.
			PlayerDuration = TimeSpan.MinValue;
			_log = log;
		}
		#endregion

		#region CuepointManager Helpers
		public void DeregisterCuepoints(List<MELVOTRACuePoint> cuepointsToRemove)
		{
			// List.Remove drops the first entry equal to each item; items that are not found are
			// skipped silently.
			foreach(var cp in cuepointsToRemove)
				_cuepoints.Remove(cp);
		}

		public void ClearCuepointList()
		{
			_cuepoints.Clear();
		}

		public void RegisterCuepoints(List<MELVOTRACuePoint> cuepoints)
		{
			if (_cuepoints == null) _cuepoints = new List<MELVOTRACuePoint>();

			if (cuepoints != null && cuepoints.Count > 0)
			{
				_cuepoints.AddRange(cuepoints);
				// The list must be sorted before merging, because CreateAdPodsIfNecessary only
				// compares entries that sit next to each other.
				_cuepoints.Sort();

				CreateAdPodsIfNecessary();
			}
			Log("CuepointManager cuepoints Registered");

			Log(BuildCuepointListTraceForDebug(_cuepoints));

		}

		/// <summary>
		/// Walks the sorted list and replaces each run of consecutive time spans with one pod. For
		/// example, spans 0–30s, 30–60s and 90–120s become a pod of the first two, because 30s
		/// equals the first span's end, plus the third span kept alone.
		/// </summary>
		void CreateAdPodsIfNecessary()
		{
			// Copy it to a new list so we don't modifiy the original while enumerating
			List<MELVOTRACuePoint> newAdList = new List<MELVOTRACuePoint>();
			for(int i=0; i<_cuepoints.Count; i++)
			{
				if(_cuepoints[i] is MELVOTRATimeSpan)
				{
					var firstIndex = i;
					var secondIndex = i+1;
					// Find if there is ad with same start point
					for(secondIndex=i+1; secondIndex<_cuepoints.Count; secondIndex++)
					{
						// Because i advances with each match, each candidate is compared with the
						// entry just before it, so a chain A, B, C merges even if C does not touch
						// A.
						if(_cuepoints[secondIndex] is MELVOTRATimeSpan && (_cuepoints[secondIndex].StartTime == (_cuepoints[i] as MELVOTRATimeSpan).StartTime ||
							_cuepoints[secondIndex].StartTime == (_cuepoints[i] as MELVOTRATimeSpan).EndTime ||
							IsPositionWithinTimeRange(_cuepoints[i] as MELVOTRATimeSpan, _cuepoints[secondIndex].StartTime)))
						{
							++i;
							continue;
						}

						break;
					}

					// Only runs of two or more spans become a pod; a lone span falls through and
					// is copied unchanged.
					if(secondIndex > firstIndex+1)
					{
						var adPod = CreateAdPod(firstIndex, secondIndex-1);
						Log("Adding AdPod range {0} to {1}", firstIndex, secondIndex-1);
						newAdList.Add(adPod);
						continue;
					}
				}

				newAdList.Add(_cuepoints[i]);
			}

			_cuepoints = newAdList;
		}

		/// <summary>
		/// Both indices are inclusive. An entry that is not an MELVOTRATimeSpan becomes null
		/// through the as cast, and InsertAd ignores it; a negative start index returns null.
		/// </summary>
		MELVOTRAAdPod CreateAdPod(int startIndex, int endIndex)
		{
			if(startIndex < 0)
				return null;

			var adPod = new MELVOTRAAdPod();

			for(; startIndex<_cuepoints.Count && startIndex<=endIndex; ++startIndex)
				adPod.InsertAd(_cuepoints[startIndex] as MELVOTRATimeSpan);
			
			adPod.Sort();
			return adPod;
		}
		#endregion

		#region Cuepoints Update helper 
		public void UpdateCuepointsState(TimeSpan playerPosition, bool adIsPending)
		{
			// For a pod, Clone runs the copy constructor, so the cloned ads are separate objects
			// and setting their states leaves the stored pod as it was.
			List<MELVOTRACuePoint> cuepointsToUpdate = adIsPending ? new List<MELVOTRACuePoint>(_cuepoints.Count) : _cuepoints;
			// Make a copy of cuepoint list to event not to modify original list if AD is pending
			if(adIsPending)
			{
				foreach(var cp in _cuepoints)
					cuepointsToUpdate.Add(cp.Clone() as MELVOTRACuePoint);
			}

			bool changed = false;
			foreach(var cuepoint in cuepointsToUpdate)
			{
				var previousCPState = cuepoint.State;
				
				// A pod takes the state of the last ad in AdList order that is not INACTIVE; for
				// example, if one ad is ENDING and the next is STARTING, the pod reports STARTING.
				if(cuepoint is MELVOTRAAdPod)
				{
					foreach(var cp in (cuepoint as MELVOTRAAdPod).AdList)
					{
						SetAdState(cp, playerPosition);
						if(cp.State != OBSAFENCuepointState.INACTIVE)
							cuepoint.State = cp.State;
					}

					if((cuepoint as MELVOTRAAdPod).AdList.Find(x => x.State != OBSAFENCuepointState.INACTIVE) == null)	// if none of the ads is active, set cuepoint to inactive
						cuepoint.State = OBSAFENCuepointState.INACTIVE;
				}
				else if (cuepoint is MELVOTRATimeSpan)
				{
					SetAdState(cuepoint as MELVOTRATimeSpan, playerPosition);
				}
				else
				{
					if (playerPosition.TotalMilliseconds >= cuepoint.StartTime.TotalMilliseconds - CUEPOINT_WINDOW_IN_MS
					    && playerPosition.TotalMilliseconds <= cuepoint.StartTime.TotalMilliseconds + CUEPOINT_WINDOW_IN_MS)
						ActivateCuepoint(cuepoint);
					else
						DesactivateCuepoint(cuepoint);
				}

				 // Only top-level states are compared, so an inner ad that changes while its pod's
				 // own state stays the same does not raise the event.
				 changed = changed || !(previousCPState == cuepoint.State);
			}

			if(changed)
			{
				// The event carries the whole list, or its clones when pending, and not just the
				// entries that changed.
				OnCuepointStateChanged(cuepointsToUpdate, adIsPending);
			}
		}

		void SetAdState(MELVOTRATimeSpan cuepoint, TimeSpan Position)
		{
			if(IsPositionWithinTimeRange(cuepoint, Position))
				ActivateCuepoint(cuepoint);
			else
				DesactivateCuepoint(cuepoint);
		}

		/// <summary>
		/// Builds a copy of the pod in the given future state, using the ad at index as the
		/// reference. Ads that start or end at the reference time are marked STARTING or ENDING.
		/// Every ad whose state still equals the original's is then recomputed: it becomes CURRENT
		/// if the reference time (the start for STARTING, the end for ENDING) falls inside it, and
		/// INACTIVE otherwise.
		/// </summary>
		MELVOTRAAdPod CreateAdPodForFutureState(MELVOTRAAdPod adPod, int index, OBSAFENCuepointState futurState)
		{
			MELVOTRAAdPod newAdPod = new MELVOTRAAdPod(adPod);
			newAdPod.State = futurState;

			// Get copy of current ad to find other ads with same state that need to be updated
			MELVOTRATimeSpan CurrentAdCopy = newAdPod.AdList[index];

			// Another ad is going to be current
			// update ads with same start time and end time to update their state starting or ending
			if(futurState == OBSAFENCuepointState.STARTING)
			{
				var startAds = newAdPod.AdList.FindAll(x => x.StartTime == CurrentAdCopy.StartTime);
				foreach(var ad in startAds)
					ad.State = OBSAFENCuepointState.STARTING;

				var endAds = newAdPod.AdList.FindAll(x => x.EndTime == CurrentAdCopy.StartTime);	// should not happen but if left in a weird case this might help
				foreach(var ad in endAds)
					ad.State = OBSAFENCuepointState.ENDING;
			}
			// Current ad since playerPosition is after position of this ad
			// update ads with same start time as this end time and ads with same end time to be ending or starting
			else if(futurState == OBSAFENCuepointState.ENDING)
			{
				var startAds = newAdPod.AdList.FindAll(x => x.StartTime == CurrentAdCopy.EndTime);
				foreach(var ad in startAds)
					ad.State = OBSAFENCuepointState.STARTING;

				var endAds = newAdPod.AdList.FindAll(x => x.EndTime == CurrentAdCopy.EndTime);	// there might be 2 ads ending, this might help in edge scenario
				foreach(var ad in endAds)
					ad.State = OBSAFENCuepointState.ENDING;
			}


			
			for(int i=0; i<adPod.AdList.Count; ++i)
			{
				// Update ad only if not updated
				if(newAdPod.AdList[i].State == adPod.AdList[i].State)
				{
					// An ad set above to the same state it already had also counts as unchanged
					// here and gets recomputed.
					if(IsPositionWithinTimeRange(newAdPod.AdList[i], futurState == OBSAFENCuepointState.STARTING ? CurrentAdCopy.StartTime : CurrentAdCopy.EndTime))
						newAdPod.AdList[i].State = OBSAFENCuepointState.CURRENT;
					else
						newAdPod.AdList[i].State = OBSAFENCuepointState.INACTIVE;
				}
			}
			return newAdPod;
		}

		/// <summary>
		/// A negative cuepoint time counts back from the end; with a duration of 600s, a cuepoint
		/// at -30s sits at 570s.
		/// </summary>
		bool IsPositionBeforeCuepoint(TimeSpan cuepointTime, TimeSpan position)
		{
			return cuepointTime > position || (cuepointTime.TotalMilliseconds < 0 && PlayerDuration + cuepointTime > position);
		}

		/// <summary>
		/// The end is exclusive. For a negative start, the window is open at both ends: with start
		/// -30s and a duration of 600s, 580s is inside while 570s and 600s are not.
		/// </summary>
		bool IsPositionWithinTimeRange(MELVOTRATimeSpan timeRange, TimeSpan position)
		{
			return (position >= timeRange.StartTime && position < timeRange.EndTime) || (
			          timeRange.StartTime.TotalMilliseconds < 0 && PlayerDuration != TimeSpan.MinValue && 
			          (PlayerDuration + timeRange.StartTime) < position && (position < PlayerDuration));
		}

		/// <summary>
		/// INACTIVE or ENDING becomes STARTING, and STARTING or CURRENT becomes CURRENT, so a
		/// cuepoint reports STARTING only on its first update inside the range.
		/// </summary>
		void ActivateCuepoint(MELVOTRACuePoint cuepoint)
		{
			cuepoint.State = (cuepoint.State == OBSAFENCuepointState.INACTIVE || cuepoint.State == OBSAFENCuepointState.ENDING) 
							? OBSAFENCuepointState.STARTING : OBSAFENCuepointState.CURRENT;
		}

		void DesactivateCuepoint(MELVOTRACuePoint cuepoint)
		{
			// fire event so user has option to play Midroll
			if(cuepoint is MELVOTRATimeSpan && (cuepoint.State == OBSAFENCuepointState.STARTING || cuepoint.State == OBSAFENCuepointState.CURRENT))
				cuepoint.State = OBSAFENCuepointState.ENDING;
			else
				cuepoint.State = OBSAFENCuepointState.INACTIVE;
		}
		#endregion
		#region Player Helpers

		public void OnPlayerPositionChanged(TimeSpan playerPosition)
		{
			UpdateCuepointsState(playerPosition, false);
		}

		public void UpdateCuepointPendingAtPosition(TimeSpan targetPosition)
		{
			// if playerPosition is in pending state then it might be different
			UpdateCuepointsState(targetPosition, true);
		}

		/// <summary>
		/// Updates the first stored entry that Equals the given cuepoint. For a pod, only the ad
		/// states are copied through Copy, and only if bounds and count match; the pod's own State
		/// is left unchanged.
		/// </summary>
		void UpdateCuepointInList(MELVOTRACuePoint cuepoint)
		{
			if(_cuepoints == null || _cuepoints.Count <= 0)
				return;

			var cuepointFound = _cuepoints.Find(x => x.Equals(cuepoint));
			if(cuepointFound != null)
			{
				if(cuepointFound is MELVOTRAAdPod)
					(cuepointFound as MELVOTRAAdPod).Copy(cuepoint as MELVOTRAAdPod);
				else
					cuepointFound.State = cuepoint.State;
			}
		}
		#endregion

		#region Logging 

		/// <summary>
		/// Each pod prints all its ads on one line with no separator between them; every other
		/// entry gets its own line.
		/// </summary>
		public static string BuildCuepointListTraceForDebug(IEnumerable<MELVOTRACuePoint> adList)
		{
			string ret = "Displaying Cuepoint List:" + Environment.NewLine;

			foreach (var ad in adList)
			{
				var cuepoint = ad as MELVOTRATimeSpan;
				if(cuepoint is MELVOTRAAdPod)
				{
					foreach(var inGroupAd in (cuepoint as MELVOTRAAdPod).AdList)
					{
						ret += $"Ad_In_AdPod ad type = {inGroupAd.Id}, State = {inGroupAd.State}, StartTime = {inGroupAd.StartTime}";
					}

					ret += Environment.NewLine;
					continue;
				}

				ret += $"ad type = {ad.Id}, State = {ad.State}, StartTime = {ad.StartTime}";
				ret += Environment.NewLine;
			}

			return ret;
		}
		#endregion

		/// <summary>
		/// Does nothing when there is no trace or when logging is turned off globally.
		/// </summary>
		protected void Log(string fmt, params object[] parameters)
		{
			if(_log == null || !MELVOTRA.LoggingEnabled)
				return;

			_log.Trace(fmt, parameters);
		}
	}
}
