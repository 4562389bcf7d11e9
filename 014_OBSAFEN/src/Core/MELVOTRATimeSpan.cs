using System;

namespace OBSAFEN.Core
{
	/// <summary>
	/// A cuepoint that lasts from its start to its end, such as an ad.
	/// </summary>
	public class MELVOTRATimeSpan : MELVOTRACuePoint
	{
		public TimeSpan EndTime { get; set; }

		public MELVOTRATimeSpan(MELVOTRACuepointId id, TimeSpan startTime, TimeSpan endTime) : base(id, startTime)
		{
			EndTime = endTime;
		}

		public MELVOTRATimeSpan(MELVOTRATimeSpan timeSpan) : base(timeSpan)
		{
			EndTime = timeSpan.EndTime;
		}

		public override object Clone()
		{
			return new MELVOTRATimeSpan(this);
		}

		public override string ToString()
		{
			return $"[MELVOTRATimeSpan({State}) Id={Id} Start={StartTime} End={EndTime}]";
		}
	}
}
