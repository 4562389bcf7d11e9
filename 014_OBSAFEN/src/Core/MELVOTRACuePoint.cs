using System;

namespace OBSAFEN.Core
{
	/// <summary>
	/// A point on the player timeline with its current state. Cuepoints sort by start time; a
	/// negative start counts back from the end of the stream.
	/// </summary>
	public class MELVOTRACuePoint : ICloneable, IComparable<MELVOTRACuePoint>
	{
		public MELVOTRACuepointId Id { get; protected set; }
		public TimeSpan StartTime { get; set; }
		public OBSAFENCuepointState State { get; set; }

		public MELVOTRACuePoint(MELVOTRACuepointId id, TimeSpan startTime)
		{
			Id = id;
			StartTime = startTime;
			State = OBSAFENCuepointState.INACTIVE;
		}

		public MELVOTRACuePoint(MELVOTRACuePoint cuepoint)
		{
			Id = cuepoint.Id;
			StartTime = cuepoint.StartTime;
			State = cuepoint.State;
		}

		public virtual object Clone()
		{
			return new MELVOTRACuePoint(this);
		}

		public int CompareTo(MELVOTRACuePoint other)
		{
			return other == null ? 1 : StartTime.CompareTo(other.StartTime);
		}

		public override string ToString()
		{
			return $"[MELVOTRACuePoint({State}) Id={Id} Start={StartTime}]";
		}
	}
}
