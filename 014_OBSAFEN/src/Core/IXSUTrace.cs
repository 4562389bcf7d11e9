namespace OBSAFEN.Core
{
	/// <summary>
	/// Receives the library's trace messages.
	/// </summary>
	public interface IXSUTrace
	{
		void Trace(string msgFormat, params object[] parameters);
	}
}
