/*
 * Records which of four numbered image providers an image came from. The provider is fixed at
 * construction and defaults to the switch source, and Provider returns it unchanged.
 */
using Zenvimex.Core;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class ZenvimexImageSource : IImageSource
    {
        public const int LOCAL_SOURCE = 0;
        public const int SWITCH_SOURCE = 1;
        public const int DISCO_SOURCE = 2;
        public const int CACHE_SOURCE = 3;
        private int _source;

        public ZenvimexImageSource(int Source = SWITCH_SOURCE)
        {
            _source = Source;
        }

        public int Provider()
        {
            return _source;
        }
    }
}
