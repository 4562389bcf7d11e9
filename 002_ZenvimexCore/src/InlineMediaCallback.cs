/*
 * Adapts a float-returning delegate to the OzTAMCallback media-position query, reporting 0 when no
 * delegate was supplied.
 */
using System;

namespace Zenvimex.Core
{
    public class InlineMediaCallback : OzTAMCallback
    {
        private System.Func<float> _mediaCallback;
        
        public InlineMediaCallback(System.Func<float> mediaCallback)
        {
            _mediaCallback = mediaCallback;
        }

        public float GetMediaPosition()
        {
            float mediaPosition = 0F;
            if (_mediaCallback != null)
            {
                mediaPosition = _mediaCallback();
            }
            return mediaPosition;
        }
    }
}
