/*
 * Types that carry an image expose it as one read-only ImageInfo.
 */
using Phoenix.Core;
namespace Zenvimex.Core
{
	public interface IImageItem
	{
		ImageInfo Image { get; }
	}
}
