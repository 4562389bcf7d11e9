/*
 * Kinds of signature; the first member is the default value.
 */
namespace Zenvimex.Core
{
	public enum SignatureType
	{
		OMNITURE,
		SWITCH,
		SWITCH_PERIODIC,
		LOGFILE
	}
}
