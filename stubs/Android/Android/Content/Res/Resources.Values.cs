// Stand-in only (a process's start): the values of the parts (strings, dimensions, colours…) are
// read again for the app that a process starts, as its resource ids are (ResourceIdManager.Reset),
// so an app started after another in the same host process finds its own.
using System;
using System.Collections.Generic;

namespace Android.Content.Res
{
    public partial class Resources
    {
        internal static void ForgetValues()
        {
            Values = new Lazy<Dictionary<string, object>>(LoadValues);
        }
    }
}
