namespace OBSAFEN.Core
{
	/// <summary>
	/// A stream bitrate, as the player reports it when the selected track changes.
	/// </summary>
	public class MELVOTRABitrate
	{
		public int BitsPerSecond { get; private set; }

		/// <summary>
		/// Another name for BitsPerSecond.
		/// </summary>
		public int BPS
		{
			get { return BitsPerSecond; }
		}

		MELVOTRABitrate(int bitsPerSecond)
		{
			BitsPerSecond = bitsPerSecond;
		}

		public static MELVOTRABitrate FromBPS(int bitsPerSecond)
		{
			return new MELVOTRABitrate(bitsPerSecond);
		}
	}
}
