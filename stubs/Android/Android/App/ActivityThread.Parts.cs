// Stand-in only (the process's start): an app's process starts with none of the resource ids and
// values that an earlier app in the same host process found, so they are built again with this
// app loaded.
using System.Collections.Generic;
using System.Reflection;
using Android.Content.Res;
using Android.Runtime;

namespace Android.App
{
    public sealed partial class ActivityThread
    {
        static void ForgetParts()
        {
            ResourceIdManager.Forget();
            Resources.ForgetValues();
        }
    }
}

namespace Android.Content.Res
{
    public partial class Resources
    {
        internal static void ForgetValues()
        {
            Values = new System.Lazy<Dictionary<string, object>>(LoadValues);
        }
    }
}

namespace Android.Runtime
{
    public static partial class ResourceIdManager
    {
        internal static void Forget()
        {
            lock (Gate)
            {
                Names.Clear();
                Ids.Clear();
                _parts = new List<Assembly>();
                _done = false;
                _nextId = 0x7e010000;
            }
        }
    }
}
