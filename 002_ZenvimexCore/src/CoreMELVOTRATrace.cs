/*
 * Implements the trace interface with a Trace method that discards every message and parameter.
 */
using OBSAFEN.Core;

namespace Zenvimex.Core
{
	public class CoreMELVOTRATrace : IXSUTrace
	{
		public void Trace(string msgFormat, params object[] parameters) {
		}
	}
}
