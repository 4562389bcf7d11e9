/*
 * Groups ad time spans into one pod cuepoint whose start and end widen to cover every ad inserted,
 * so a run of adjacent ads can be handled as a single list entry. The copy constructor builds a
 * new MELVOTRATimeSpan for each ad, so a clone's ad states can change without touching the source
 * pod. Copy later pushes those states back, but only when the two pods match on bounds and ad
 * count.
 */
using System;
using System.Collections.Generic;
namespace OBSAFEN.Core
{
	public class MELVOTRAAdPod : MELVOTRATimeSpan
	{
		public List<MELVOTRATimeSpan> AdList { get; private set; }

		public MELVOTRAAdPod (MELVOTRACuepointId id = MELVOTRACuepointId.NONE, TimeSpan startTime = default(TimeSpan), TimeSpan endTime = default(TimeSpan)) : base(id, startTime, endTime)
		{
			AdList = new List<MELVOTRATimeSpan>();
		}

		public MELVOTRAAdPod(MELVOTRAAdPod adPod) : base(adPod)
		{
			AdList = new List<MELVOTRATimeSpan>();

			foreach(MELVOTRATimeSpan ad in adPod.AdList)
				AdList.Add(new MELVOTRATimeSpan(ad));
		}

		public void InsertAd(MELVOTRATimeSpan ad)
		{
			if(ad == null)
				return;
			AdList.Add(ad);
			// The default(TimeSpan) checks let the first ad set both bounds on an empty pod; for
			// example, ads 10–20s then 5–12s give a pod of 5–20s.
			if(ad.StartTime.TotalMilliseconds < StartTime.TotalMilliseconds || StartTime == default(TimeSpan))
				StartTime = ad.StartTime;
			if(ad.EndTime.TotalMilliseconds > EndTime.TotalMilliseconds || EndTime == default(TimeSpan))
				EndTime = ad.EndTime;
		}

		public void Sort()
		{
			if(AdList != null && AdList.Count > 0)
				AdList.Sort();
		}

		public List<MELVOTRATimeSpan> GetAlreadyWatchedAds(TimeSpan position)
		{
			// Only AD entries with a positive end at or before the position count, so at 30s an ad
			// ending at 30s is returned and one ending at 31s is not.
			return AdList.FindAll(x => x.Id == MELVOTRACuepointId.AD && x.EndTime > TimeSpan.Zero && x.EndTime <= position);
		}

		public bool Equals(MELVOTRAAdPod other)
		{
			if(other == null)
				return false;

			// Ad contents are not compared, so two pods with the same bounds and number of ads are
			// equal even if their ads differ.
			return StartTime.Equals(other.StartTime) && EndTime.Equals(other.EndTime) && AdList.Count == other.AdList.Count;
		}

		public void Copy(MELVOTRAAdPod adPod)
		{
			if(!Equals(adPod))
				return;

			// States are copied index by index, so both AdLists must hold the matching ads in the
			// same order.
			for(int i=0; i<AdList.Count; i++)
				AdList[i].State = adPod.AdList[i].State;
		}

		public override object Clone()
		{
			return new MELVOTRAAdPod(this);
		}

		public static MELVOTRATimeSpan GetAdFromAdPodList(IEnumerable<MELVOTRACuePoint> adPods, Predicate<MELVOTRATimeSpan> match)
		{
			// Every element must be an MELVOTRAAdPod, because the typed foreach casts each one and
			// throws on any other type.
			foreach(MELVOTRAAdPod adPod in adPods)
			{
				MELVOTRATimeSpan ts = adPod.AdList.Find(match);
				if(ts != null)
					return ts;
			}
			return null;
		}

		public override string ToString()
		{
			return $"[MELVOTRAAdPod({State}) Start={StartTime} End={EndTime} Duration={EndTime-StartTime}]";
		}
	}
}
