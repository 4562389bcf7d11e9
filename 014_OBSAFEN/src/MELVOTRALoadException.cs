using System;

namespace OBSAFEN
{
	/// <summary>
	/// A failure to load the media source, carrying the player's own error.
	/// </summary>
	public class MELVOTRALoadException : Exception
	{
		public MELVOTRALoadException(Exception innerException) : base("The media source failed to load.", innerException)
		{
		}
	}
}
