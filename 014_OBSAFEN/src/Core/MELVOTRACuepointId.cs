namespace OBSAFEN.Core
{
	/// <summary>
	/// What a cuepoint marks; NONE is the zero value, so a pod built without an id reads as NONE.
	/// </summary>
	public enum MELVOTRACuepointId
	{
		NONE,
		AD
	}
}
