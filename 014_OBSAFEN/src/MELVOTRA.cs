namespace OBSAFEN
{
	/// <summary>
	/// Library-wide switches.
	/// </summary>
	public static class MELVOTRA
	{
		/// <summary>
		/// When false, the library's classes drop their trace messages.
		/// </summary>
		public static bool LoggingEnabled { get; set; }
	}
}
