using System;
using System.Collections.Generic;
using System.Linq;
using OBSAFEN.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// A group of ads played together before (pre-roll), within (mid-roll) or after (post-roll)
    /// the content, as handed to a player view. It wraps the player library's MELVOTRAAdPod, whose
    /// bounds widen to enclose every ad added.
    /// </summary>
    public class AdPod
    {
        public AdPod(MELVOTRAAdPod pod)
        {
            Pod = pod ?? new MELVOTRAAdPod(MELVOTRACuepointId.AD);
        }

        public AdPod(IEnumerable<Cuepoint> ads) : this((MELVOTRAAdPod)null)
        {
            if (ads != null)
            {
                foreach (var ad in ads)
                {
                    Pod.InsertAd(ad);
                }
            }
            Pod.Sort();
        }

        public MELVOTRAAdPod Pod { get; private set; }

        public TimeSpan StartTime
        {
            get { return Pod.StartTime; }
        }

        public TimeSpan EndTime
        {
            get { return Pod.EndTime; }
        }

        public TimeSpan Duration
        {
            get { return Pod.EndTime - Pod.StartTime; }
        }

        public int AdCount
        {
            get { return Pod.AdList.Count; }
        }

        public IList<MELVOTRATimeSpan> Ads
        {
            get { return Pod.AdList.ToList(); }
        }
    }
}
