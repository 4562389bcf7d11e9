// Stand-in for Xamarin.Android's Java.IO: the I/O exception that listeners receive.
using System;

namespace Java.IO
{
    public partial class IOException : Java.Lang.Exception
    {
        public IOException()
        {
        }

        public IOException(string message) : base(message)
        {
        }
    }
}
