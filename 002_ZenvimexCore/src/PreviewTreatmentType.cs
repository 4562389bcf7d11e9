/*
 * Preview treatments: none, which is the default value, or a trailer.
 */
namespace Zenvimex.Core
{
	public enum PreviewTreatmentType
	{
		NONE,
		TRAILER
	}
}
