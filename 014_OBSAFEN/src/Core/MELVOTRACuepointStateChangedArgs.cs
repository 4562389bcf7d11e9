/*
 * Event payload carrying the cuepoint list and whether the update was a pending preview; a null
 * list is replaced by an empty one.
 */
using System.Linq;
using System;
using System.Collections.Generic;

namespace OBSAFEN.Core
{
	public class MELVOTRACuepointStateChangedArgs : EventArgs
	{
		public List<MELVOTRACuePoint> Cuepoints;
		public bool AdPending;
		public MELVOTRACuepointStateChangedArgs(List<MELVOTRACuePoint> cuepoints = null, bool adPending = false)
		{
			if (cuepoints != null)
			{
				Cuepoints = cuepoints;
			}
			else
			{
				Cuepoints = new List<MELVOTRACuePoint>();
			}
			AdPending = adPending;
		}

		public override bool Equals(object obj)
		{
			bool result = false;
			// A null argument gives false, while an argument of any other type makes this cast
			// throw.
			var otherEventArgs = (MELVOTRACuepointStateChangedArgs)obj;
			if (otherEventArgs != null && Cuepoints != null && otherEventArgs.Cuepoints != null)
				result = Cuepoints.SequenceEqual(otherEventArgs.Cuepoints);

			return result;
		}

	}
}
