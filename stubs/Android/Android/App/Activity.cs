// Stand-in for Xamarin.Android's Android.App.Activity: a screen with its window and content views,
// its intent and result, its framework fragments, and the life cycle that the ActivityThread drives
// (create, start, resume, pause, stop, restart, destroy, saved state, results, new intents, back,
// configuration and window focus changes).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Java.Lang;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    public partial class Activity : ContextThemeWrapper, KeyEvent.ICallback
    {
        internal readonly List<FragmentStore> FragmentStores = new List<FragmentStore>();
        internal readonly Dictionary<int, IFragmentNode> FragmentRequests = new Dictionary<int, IFragmentNode>();
        Window _window;
        LayoutInflater _inflater;
        FragmentManager _fragmentManager;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal ActivityThread.ActivityRecord Record { get; set; }

        public Intent Intent { get; set; }

        public Window Window => _window ?? (_window = new Window(this));

        public IWindowManager WindowManager => (IWindowManager)GetSystemService(WindowService);

        public LayoutInflater LayoutInflater => _inflater ?? (_inflater = LayoutInflater.Create(this));

        public Application Application => ActivityThread.Current?.Application;

        public View CurrentFocus => Window.CurrentFocus;

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed { get; internal set; }

        public bool HasWindowFocus { get; private set; }

        public bool IsChangingConfigurations { get; internal set; }

        public string Title { get; set; }

        /// <summary>
        /// Only stored in this stub; on Android, setting it asks the system to change the screen
        /// orientation, which can restart the activity for a configuration change.
        /// </summary>
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public ComponentName ComponentName => new ComponentName(this, GetType());

        public ComponentName CallingActivity => Record?.ResultTo?.Activity.ComponentName;

        public FragmentManager FragmentManager => _fragmentManager ?? (_fragmentManager = new FragmentManager(new FragmentStore(this)));

        public override Java.Lang.Object GetSystemService(string name)
        {
            return name == LayoutInflaterService ? LayoutInflater : base.GetSystemService(name);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application?.DispatchActivity(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
            Application?.DispatchActivity(c => c.OnActivityStarted(this));
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
            Application?.DispatchActivity(c => c.OnActivityResumed(this));
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
            Application?.DispatchActivity(c => c.OnActivityPaused(this));
        }

        protected virtual void OnStop()
        {
            Application?.DispatchActivity(c => c.OnActivityStopped(this));
        }

        protected virtual void OnDestroy()
        {
            Application?.DispatchActivity(c => c.OnActivityDestroyed(this));
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
            Application?.DispatchActivity(c => c.OnActivitySaveInstanceState(this, outState));
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        /// <summary>
        /// Pops the fragment back stack, or finishes the activity when there is none.
        /// </summary>
        public virtual void OnBackPressed()
        {
            if (!FragmentStores.Any(s => s.PopBackStackImmediate(null, 0)))
            {
                Finish();
            }
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        public virtual void OnAttachedToWindow()
        {
        }

        public virtual void OnUserInteraction()
        {
        }

        /// <summary>
        /// A key goes to the window's focused views first, then to OnKeyDown/OnKeyUp.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.Action == KeyEventActions.Down)
            {
                OnUserInteraction();
            }

            return Window.SuperDispatchKeyEvent(e) || e.Dispatch(this);
        }

        /// <summary>
        /// Back is taken and tracked on its way down, and goes back on its way up (only when the
        /// activity took its down event).
        /// </summary>
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                e.StartTracking();
                return true;
            }

            return false;
        }

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.IsTracking && !e.IsCanceled)
            {
                OnBackPressed();
                return true;
            }

            return false;
        }

        public virtual void SetContentView(int layoutResID)
        {
            Window.SetContentView(layoutResID);
            ContentChanged();
        }

        public virtual void SetContentView(View view)
        {
            Window.SetContentView(view);
            ContentChanged();
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            Window.SetContentView(view, @params);
            ContentChanged();
        }

        public void AddContentView(View view, ViewGroup.LayoutParams @params)
        {
            Window.AddContentView(view, @params);
        }

        void ContentChanged()
        {
            foreach (var store in FragmentStores)
            {
                store.ExecutePendingTransactions();
            }

            OnContentChanged();
        }

        public virtual void OnContentChanged()
        {
        }

        public View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Window.FindViewById(id);
        }

        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            return Window.RequestFeature(featureId);
        }

        public override void StartActivity(Intent intent)
        {
            StartActivityForResult(intent, -1);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityThread.Require().StartActivity(this, intent, requestCode);
        }

        public void StartActivityForResult(Type activityType, int requestCode)
        {
            StartActivityForResult(new Intent(this, activityType), requestCode);
        }

        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            if (Record != null)
            {
                Record.ResultCode = resultCode;
                Record.ResultData = data;
            }
        }

        public virtual void Finish()
        {
            if (!IsFinishing)
            {
                IsFinishing = true;
                ActivityThread.Require().RequestFinish(this, false);
            }
        }

        /// <summary>
        /// Finishes this activity and every one below it in its task.
        /// </summary>
        public void FinishAffinity()
        {
            IsFinishing = true;
            ActivityThread.Require().RequestFinish(this, true);
        }

        public void Recreate()
        {
            ActivityThread.Require().Post(() => ActivityThread.Require().Recreate(Record));
        }

        /// <summary>
        /// This stub ignores nonRoot and always returns true. On Android, when nonRoot is false and
        /// this activity is not the root of its task, nothing moves and the call returns false.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            ActivityThread.Require().Post(() => ActivityThread.Require().MoveToBackground());
            return true;
        }

        /// <summary>
        /// Empty in this stub, so no transition animation is set; on Android it sets the enter and
        /// exit animations for the next activity switch.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                action();
            }
            else
            {
                ActivityThread.Require().Post(action);
            }
        }

        public void RunOnUiThread(IRunnable action)
        {
            RunOnUiThread(action.Run);
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            MoveFragments(FragmentStore.Created);
            // Here OnPostCreate runs right after OnCreate, before OnStart and
            // OnRestoreInstanceState; on Android it runs only after both of those.
            OnPostCreate(savedInstanceState);
        }

        internal void PerformStart()
        {
            OnStart();
            MoveFragments(FragmentStore.ViewCreated);
            MoveFragments(FragmentStore.Started);
        }

        internal void PerformRestart()
        {
            OnRestart();
            PerformStart();
        }

        internal void PerformRestoreInstanceState(Bundle savedInstanceState)
        {
            OnRestoreInstanceState(savedInstanceState);
        }

        internal void PerformResume()
        {
            OnResume();
            MoveFragments(FragmentStore.Resumed);
            OnPostResume();
            if (!Window.IsShowing)
            {
                Window.Show(true);
                OnAttachedToWindow();
            }
        }

        internal void PerformWindowFocus(bool hasFocus)
        {
            if (HasWindowFocus != hasFocus)
            {
                HasWindowFocus = hasFocus;
                OnWindowFocusChanged(hasFocus);
            }
        }

        internal void PerformPause()
        {
            MoveFragments(FragmentStore.Started);
            OnPause();
        }

        internal void PerformStop()
        {
            MoveFragments(FragmentStore.ViewCreated);
            OnStop();
        }

        internal void PerformSaveInstanceState(Bundle outState)
        {
            OnSaveInstanceState(outState);
        }

        internal void PerformDestroy()
        {
            MoveFragments(FragmentStore.None);
            OnDestroy();
            Window.Show(false);
            IsDestroyed = true;
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (FragmentRequests.TryGetValue(requestCode, out var fragment))
            {
                FragmentRequests.Remove(requestCode);
                fragment.ActivityResult(requestCode, resultCode, data);
            }
            else
            {
                OnActivityResult(requestCode, resultCode, data);
            }
        }

        /// <summary>
        /// The state that this activity's fragments are at (FragmentStore's scale).
        /// </summary>
        internal int FragmentState { get; private set; }

        void MoveFragments(int state)
        {
            FragmentState = state;
            foreach (var store in FragmentStores.ToArray())
            {
                store.MoveTo(state);
            }
        }
    }
}
