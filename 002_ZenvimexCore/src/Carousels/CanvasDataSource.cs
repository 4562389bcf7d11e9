/*
 * Makes Canvas an object data source seeded with a given default canvas.
 */
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class CanvasDataSource : PhxDefaultObjectDataSource<Canvas>
    {
        public CanvasDataSource(Canvas defaultCanvas) : base(defaultCanvas)
        {
        }
    }
}
