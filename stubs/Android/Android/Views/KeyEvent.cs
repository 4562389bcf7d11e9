// Stand-in for Xamarin.Android's Android.Views input events and view enums: key and motion events
// with their codes and actions, and the flags that views and windows take.
using System;
using Android.OS;

namespace Android.Views
{
    public enum Keycode
    {
        Unknown = 0, SoftLeft = 1, SoftRight = 2, Home = 3, Back = 4, Call = 5, Endcall = 6,
        Num0 = 7, Num1 = 8, Num2 = 9, Num3 = 10, Num4 = 11, Num5 = 12, Num6 = 13, Num7 = 14, Num8 = 15, Num9 = 16,
        Star = 17, Pound = 18, DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22, DpadCenter = 23,
        VolumeUp = 24, VolumeDown = 25, Power = 26, Camera = 27, Clear = 28,
        A = 29, B = 30, C = 31, D = 32, E = 33, F = 34, G = 35, H = 36, I = 37, J = 38, K = 39, L = 40, M = 41,
        N = 42, O = 43, P = 44, Q = 45, R = 46, S = 47, T = 48, U = 49, V = 50, W = 51, X = 52, Y = 53, Z = 54,
        Comma = 55, Period = 56, Tab = 61, Space = 62, Enter = 66, Del = 67, Minus = 69, At = 77,
        Menu = 82, Search = 84, MediaPlayPause = 85, MediaStop = 86, MediaNext = 87, MediaPrevious = 88,
        MediaRewind = 89, MediaFastForward = 90, Mute = 91, PageUp = 92, PageDown = 93,
        ButtonA = 96, ButtonB = 97, ButtonSelect = 109, Escape = 111, ForwardDel = 112,
        MediaPlay = 126, MediaPause = 127, MediaRecord = 130, NumpadEnter = 160, VolumeMute = 164, Info = 165,
        ChannelUp = 166, ChannelDown = 167, Tv = 170, Guide = 172, Captions = 175, Settings = 176, TvInput = 178,
        ProgRed = 183, ProgGreen = 184, ProgYellow = 185, ProgBlue = 186, Assist = 219, Sleep = 223, Wakeup = 224,
        LastChannel = 229, VoiceAssist = 231, Help = 259,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
        Multiple = 2,
    }

    public partial class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
            // Android's two-argument constructor leaves the down and event times at zero; this
            // stub stamps both with the current uptime.
            DownTime = EventTime = SystemClock.UptimeMillis();
        }

        public KeyEvent(long downTime, long eventTime, KeyEventActions action, Keycode code, int repeat)
        {
            DownTime = downTime;
            EventTime = eventTime;
            Action = action;
            KeyCode = code;
            RepeatCount = repeat;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }

        public int RepeatCount { get; }

        public long DownTime { get; }

        public long EventTime { get; }

        /// <summary>
        /// Android answers IsLongPress from the event's long-press flag, which the system sets;
        /// this stub infers it from a repeating Down event instead.
        /// </summary>
        public bool IsLongPress => RepeatCount > 0 && Action == KeyEventActions.Down;

        public bool IsCanceled { get; internal set; }

        /// <summary>
        /// The character that the key types (letters lowercase, digits, space and a few signs); 0 for others.
        /// </summary>
        public int UnicodeChar
        {
            get
            {
                if (KeyCode >= Keycode.A && KeyCode <= Keycode.Z) return 'a' + (KeyCode - Keycode.A);
                if (KeyCode >= Keycode.Num0 && KeyCode <= Keycode.Num9) return '0' + (KeyCode - Keycode.Num0);
                switch (KeyCode)
                {
                    case Keycode.Space: return ' ';
                    case Keycode.Period: return '.';
                    case Keycode.Comma: return ',';
                    case Keycode.Minus: return '-';
                    case Keycode.At: return '@';
                    default: return 0;
                }
            }
        }

        /// <summary>
        /// The key whose down event a receiver took and tracks (the dispatcher state; the host has
        /// one window that takes keys at a time).
        /// </summary>
        static Keycode? _tracked;

        bool _startTracking;

        bool _dispatched;

        /// <summary>
        /// Whether this up event's down event was taken by a receiver that started tracking it.
        /// </summary>
        public bool IsTracking { get; private set; }

        /// <summary>
        /// Called from OnKeyDown: when it takes the event, the key's up event comes as tracked.
        /// </summary>
        public void StartTracking() => _startTracking = true;

        /// <summary>
        /// Hands the event to the receiver's OnKeyDown or OnKeyUp (an up event tracked when its
        /// down event was; the first receiver to see an event settles the tracking).
        /// </summary>
        public bool Dispatch(ICallback receiver)
        {
            var first = !_dispatched;
            _dispatched = true;
            if (Action == KeyEventActions.Down)
            {
                _startTracking = false;
                var handled = receiver.OnKeyDown(KeyCode, this);
                if (first || handled)
                {
                    _tracked = handled && _startTracking ? KeyCode : (Keycode?)null;
                }

                return handled;
            }

            if (Action != KeyEventActions.Up)
            {
                // Android hands a Multiple event to the receiver's OnKeyMultiple, and may replay
                // it as down and up pairs; this stub returns false without calling the receiver.
                return false;
            }

            if (first)
            {
                IsTracking = _tracked == KeyCode;
                _tracked = null;
            }

            return receiver.OnKeyUp(KeyCode, this);
        }

        public override string ToString() => "KeyEvent { action=" + Action + ", keyCode=" + KeyCode + " }";

        public partial interface ICallback
        {
            bool OnKeyDown(Keycode keyCode, KeyEvent e);

            bool OnKeyUp(Keycode keyCode, KeyEvent e);
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
    }

    public sealed partial class MotionEvent : Java.Lang.Object
    {
        MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            RawX = x;
            RawY = y;
            DownTime = EventTime = SystemClock.UptimeMillis();
        }

        public MotionEventActions Action { get; }

        public MotionEventActions ActionMasked => Action;

        public float RawX { get; }

        public float RawY { get; }

        public long DownTime { get; }

        public long EventTime { get; }

        /// <summary>
        /// In Android GetX is relative to the view and RawX to the screen; this stub gives the same
        /// number for both.
        /// </summary>
        public float GetX() => RawX;

        public float GetY() => RawY;

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            // Android keeps the given down and event times and meta state; this stub ignores them
            // and stamps the current uptime.
            return new MotionEvent(action, x, y);
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130,
    }

    public enum DescendantFocusability
    {
        BeforeDescendants = 0x20000,
        AfterDescendants = 0x40000,
        BlockDescendants = 0x60000,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        FillHorizontal = 7,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        FillVertical = 112,
        Fill = 119,
        Start = 8388611,
        End = 8388613,
    }

    public enum LayerType
    {
        None = 0,
        Software = 1,
        Hardware = 2,
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1,
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 1,
        HideNavigation = 2,
        Fullscreen = 4,
        LayoutStable = 256,
        LayoutHideNavigation = 512,
        LayoutFullscreen = 1024,
        Immersive = 2048,
        ImmersiveSticky = 4096,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 0x2,
        NotFocusable = 0x8,
        NotTouchable = 0x10,
        KeepScreenOn = 0x80,
        LayoutInScreen = 0x100,
        Fullscreen = 0x400,
        ForceNotFullscreen = 0x800,
        Secure = 0x2000,
        ShowWhenLocked = 0x80000,
        DismissKeyguard = 0x400000,
        TurnScreenOn = 0x200000,
        HardwareAccelerated = 0x1000000,
        TranslucentStatus = 0x4000000,
        TranslucentNavigation = 0x8000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    public enum WindowFeatures
    {
        OptionsPanel = 0,
        NoTitle = 1,
        Progress = 2,
        ContextMenu = 6,
        ActionBar = 8,
        ActionBarOverlay = 9,
        ActionModeOverlay = 10,
        ContentTransitions = 12,
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48,
    }
}
