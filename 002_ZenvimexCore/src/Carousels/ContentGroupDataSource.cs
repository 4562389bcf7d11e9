/*
 * Fixes the generic default object data source to CanvasContentGroup and hands the default group
 * to the base class.
 */
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class ContentGroupDataSource : PhxDefaultObjectDataSource<CanvasContentGroup>
    {
        public ContentGroupDataSource(CanvasContentGroup defaultContentGroup) : base(defaultContentGroup)
        {
        }
    }
}
