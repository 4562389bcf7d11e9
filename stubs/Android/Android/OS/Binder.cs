// Stand-in for Xamarin.Android's Android.OS binder types, build information and process calls.
// A binder here is an in-process object; the device's build values are fixed.
using System;
using Android.Runtime;

namespace Android.OS
{
    public partial interface IBinder : IJavaObject
    {
    }

    public partial interface IInterface : IJavaObject
    {
        IBinder AsBinder();
    }

    public partial class Binder : Java.Lang.Object, IBinder
    {
        public Binder()
        {
        }

        protected Binder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public sealed partial class Parcel : Java.Lang.Object
    {
        public static Parcel Obtain()
        {
            return new Parcel();
        }
    }

    public enum BuildVersionCodes
    {
        Base = 1,
        IceCreamSandwich = 14,
        IceCreamSandwichMr1 = 15,
        JellyBean = 16,
        JellyBeanMr1 = 17,
        JellyBeanMr2 = 18,
        Kitkat = 19,
        KitkatWatch = 20,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
    }

    /// <summary>
    /// The device's build values: this stand-in is an API 26 device, a release build signed with
    /// release keys (not rooted).
    /// </summary>
    public static partial class Build
    {
        public static string Manufacturer { get { return "StandIn"; } }

        public static string Brand { get { return "StandIn"; } }

        public static string Model { get { return "StandIn"; } }

        public static string Device { get { return "standin"; } }

        public static string Product { get { return "standin"; } }

        public static string Serial { get { return "0000000000"; } }

        public static string Tags { get { return "release-keys"; } }

        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.O; } }

            public static string Release { get { return "8.0.0"; } }

            public static string Incremental { get { return "1"; } }
        }
    }

    public static partial class Process
    {
        public static int MyPid()
        {
            return Environment.ProcessId;
        }

        /// <summary>
        /// Ends the app's process: the host is told (ActivityThread.ProcessKilled); nothing exits here.
        /// </summary>
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
            {
                Android.App.ActivityThread.Current?.KillProcess();
            }
        }
    }
}
