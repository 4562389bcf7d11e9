// Stand-in only (no Xamarin.Android counterpart): the members that the framework fragment
// (Android.App.Fragment) and the support fragment (Android.Support.V4.App.Fragment) share, with their
// managers and transactions. The two fragment classes stay distinct types, as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public abstract partial class FragmentCore<TFragment, TManager, TActivity> : Java.Lang.Object, IFragmentNode
        where TFragment : FragmentCore<TFragment, TManager, TActivity>
        where TManager : FragmentManagerCore<TFragment>
        where TActivity : Activity
    {
        TManager _childManager;
        LayoutInflater _inflater;

        protected FragmentCore()
        {
        }

        protected FragmentCore(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal FragmentStore Store { get; set; }

        internal int State { get; set; }

        public Bundle Arguments { get; set; }

        public string Tag { get; internal set; }

        public int Id { get; internal set; }

        public View View { get; private set; }

        public TActivity Activity => (TActivity)Store?.HostActivity;

        public Context Context => Activity;

        public Resources Resources => Activity?.Resources ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to a context.");

        public TManager FragmentManager => Store == null ? null : (TManager)Store.Manager;

        public TManager ChildFragmentManager => _childManager ?? (_childManager = NewManager(new FragmentStore(Activity, this) { Kind = typeof(TFragment) }));

        public TFragment ParentFragment => Store?.Parent as TFragment;

        public bool IsAdded => Store != null && Store.Added.Contains(this);

        public bool IsDetached { get; private set; }

        public bool IsHidden { get; private set; }

        public bool IsRemoving { get; private set; }

        public bool IsResumed => State == FragmentStore.Resumed;

        public bool IsVisible => IsAdded && !IsHidden && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible;

        public bool RetainInstance { get; set; }

        public bool UserVisibleHint { get; set; } = true;

        public bool HasOptionsMenu { get; private set; }

        public LayoutInflater LayoutInflater => _inflater ?? (_inflater = Activity.LayoutInflater.CloneInContext(Activity));

        internal abstract TManager NewManager(FragmentStore store);

        /// <summary>
        /// Only the flag is set; Android also invalidates the host's options menu when the fragment
        /// is added and not hidden.
        /// </summary>
        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            // The fragment is remembered by request code alone, so a later request with the same
            // code from another fragment takes the slot. Android instead tags the request with the
            // fragment's own identity.
            Activity.FragmentRequests[requestCode] = this;
            Activity.StartActivityForResult(intent, requestCode);
        }

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnAttach(Activity activity)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        /// <summary>
        /// Before the view is made (a dialog fragment makes its dialog here).
        /// </summary>
        internal virtual void BeforeCreateView()
        {
        }

        internal virtual void AfterActivityCreated()
        {
        }

        internal virtual void AfterStart()
        {
        }

        internal virtual void BeforeStop()
        {
        }

        internal virtual void AfterDestroyView()
        {
        }

        FragmentStore IFragmentNode.Store { get => Store; set => Store = value; }

        FragmentStore IFragmentNode.ChildStore => _childManager?.Store;

        int IFragmentNode.State { get => State; set => State = value; }

        int IFragmentNode.ContainerId { get; set; }

        int IFragmentNode.Id { get => Id; set => Id = value; }

        string IFragmentNode.Tag { get => Tag; set => Tag = value; }

        bool IFragmentNode.Hidden { get => IsHidden; set => IsHidden = value; }

        bool IFragmentNode.Detached { get => IsDetached; set => IsDetached = value; }

        bool IFragmentNode.Removing { get => IsRemoving; set => IsRemoving = value; }

        View IFragmentNode.ContainerView { get; set; }

        void IFragmentNode.Attach()
        {
            // Both overloads are called directly here. On Android, the base OnAttach(Context) is
            // what calls OnAttach(Activity), so here an override of OnAttach(Context) that skips
            // the base call still gets OnAttach(Activity).
            OnAttach((Context)Activity);
            OnAttach((Activity)Activity);
        }

        /// <summary>
        /// The bundle is always null here, as in CreateView and ActivityCreated below, whereas
        /// Android passes the saved state when the fragment is recreated.
        /// </summary>
        void IFragmentNode.Create() => OnCreate(null);

        View IFragmentNode.CreateView(ViewGroup container)
        {
            BeforeCreateView();
            View = OnCreateView(LayoutInflater, container, null);
            if (View != null)
            {
                OnViewCreated(View, null);
            }

            return View;
        }

        void IFragmentNode.ActivityCreated()
        {
            OnActivityCreated(null);
            AfterActivityCreated();
            _childManager?.Store.MoveTo(FragmentStore.ViewCreated);
        }

        void IFragmentNode.Start()
        {
            OnStart();
            AfterStart();
            _childManager?.Store.MoveTo(FragmentStore.Started);
        }

        void IFragmentNode.Resume()
        {
            OnResume();
            _childManager?.Store.MoveTo(FragmentStore.Resumed);
        }

        void IFragmentNode.Pause()
        {
            _childManager?.Store.MoveTo(FragmentStore.Started);
            OnPause();
        }

        void IFragmentNode.Stop()
        {
            _childManager?.Store.MoveTo(FragmentStore.ViewCreated);
            BeforeStop();
            OnStop();
        }

        void IFragmentNode.DestroyView()
        {
            _childManager?.Store.MoveTo(FragmentStore.Created);
            OnDestroyView();
            AfterDestroyView();
            View = null;
        }

        void IFragmentNode.Destroy()
        {
            _childManager?.Store.MoveTo(FragmentStore.None);
            _childManager = null;
            OnDestroy();
            OnDetach();
        }

        void IFragmentNode.HiddenChanged(bool hidden) => OnHiddenChanged(hidden);

        void IFragmentNode.ActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        public override string ToString() => GetType().Name + "{" + (Id != 0 ? "id=0x" + Id.ToString("x") + " " : string.Empty) + (Tag != null ? "tag=" + Tag : string.Empty) + "}";
    }

    /// <summary>
    /// A back stack entry as managers give it.
    /// </summary>
    public partial interface IBackStackEntry : IJavaObject
    {
        int Id { get; }

        string Name { get; }
    }

    public partial interface IOnBackStackChangedListener : IJavaObject
    {
        void OnBackStackChanged();
    }

    public abstract partial class FragmentManagerCore<TFragment> : Java.Lang.Object
        where TFragment : class
    {
        public const int PopBackStackInclusive = 1;

        internal FragmentManagerCore(FragmentStore store)
        {
            Store = store;
            store.Manager = this;
            store.Kind = typeof(TFragment);
            store.BackStackChanged += (sender, e) => BackStackChanged?.Invoke(this, EventArgs.Empty);
        }

        internal FragmentStore Store { get; }

        public int BackStackEntryCount => Store.BackStack.Count;

        public bool IsDestroyed => Store.IsDestroyed;

        /// <summary>
        /// This is always false in this stub. On Android it turns true once the host has saved its
        /// state, and a plain Commit then throws.
        /// </summary>
        public bool IsStateSaved => false;

        public IList<TFragment> Fragments => Store.Added.Cast<TFragment>().ToList();

        public event EventHandler BackStackChanged;

        public void AddOnBackStackChangedListener(IOnBackStackChangedListener listener) => BackStackChanged += Listener(listener);

        public void RemoveOnBackStackChangedListener(IOnBackStackChangedListener listener) => BackStackChanged -= Listener(listener);

        readonly Dictionary<IOnBackStackChangedListener, EventHandler> _listeners = new Dictionary<IOnBackStackChangedListener, EventHandler>();

        EventHandler Listener(IOnBackStackChangedListener listener)
        {
            return _listeners.TryGetValue(listener, out var handler) ? handler : _listeners[listener] = (sender, e) => listener.OnBackStackChanged();
        }

        public IBackStackEntry GetBackStackEntryAt(int index)
        {
            var record = Store.BackStack[index];
            return new BackStackEntry(record.Id, record.Name);
        }

        public TFragment FindFragmentById(int id) => Store.FindById(id) as TFragment;

        public TFragment FindFragmentByTag(string tag) => Store.FindByTag(tag) as TFragment;

        public bool ExecutePendingTransactions() => Store.ExecutePendingTransactions();

        public void PopBackStack() => Store.PopBackStack(null, 0);

        public void PopBackStack(string name, int flags) => Store.PopBackStack(name, flags);

        public bool PopBackStackImmediate() => Store.PopBackStackImmediate(null, 0);

        public bool PopBackStackImmediate(string name, int flags) => Store.PopBackStackImmediate(name, flags);

        sealed class BackStackEntry : Java.Lang.Object, IBackStackEntry
        {
            public BackStackEntry(int id, string name)
            {
                Id = id;
                Name = name;
            }

            public int Id { get; }

            public string Name { get; }
        }
    }

    public abstract partial class FragmentTransactionCore<TFragment, TTransaction> : Java.Lang.Object
        where TFragment : class
        where TTransaction : FragmentTransactionCore<TFragment, TTransaction>
    {
        readonly FragmentStore _store;
        readonly List<FragmentOperation> _operations = new List<FragmentOperation>();
        bool _addToBackStack;
        string _name;

        internal FragmentTransactionCore(FragmentStore store)
        {
            _store = store;
        }

        public bool IsEmpty => _operations.Count == 0;

        TTransaction Op(FragmentOp op, TFragment fragment, int containerId, string tag)
        {
            _operations.AddRange(FragmentStore.Operation(op, (IFragmentNode)fragment, containerId, tag));
            return (TTransaction)this;
        }

        public TTransaction Add(int containerViewId, TFragment fragment) => Op(FragmentOp.Add, fragment, containerViewId, null);

        public TTransaction Add(int containerViewId, TFragment fragment, string tag) => Op(FragmentOp.Add, fragment, containerViewId, tag);

        public TTransaction Add(TFragment fragment, string tag) => Op(FragmentOp.Add, fragment, 0, tag);

        public TTransaction Replace(int containerViewId, TFragment fragment) => Op(FragmentOp.Replace, fragment, containerViewId, null);

        public TTransaction Replace(int containerViewId, TFragment fragment, string tag) => Op(FragmentOp.Replace, fragment, containerViewId, tag);

        public TTransaction Remove(TFragment fragment) => Op(FragmentOp.Remove, fragment, 0, null);

        public TTransaction Show(TFragment fragment) => Op(FragmentOp.Show, fragment, 0, null);

        public TTransaction Hide(TFragment fragment) => Op(FragmentOp.Hide, fragment, 0, null);

        public TTransaction Detach(TFragment fragment) => Op(FragmentOp.Detach, fragment, 0, null);

        public TTransaction Attach(TFragment fragment) => Op(FragmentOp.Attach, fragment, 0, null);

        public TTransaction AddToBackStack(string name)
        {
            _addToBackStack = true;
            _name = name;
            return (TTransaction)this;
        }

        /// <summary>
        /// This is a no-op here. On Android it throws IllegalStateException if AddToBackStack was
        /// already called, and it makes a later AddToBackStack throw.
        /// </summary>
        public TTransaction DisallowAddToBackStack() => (TTransaction)this;

        /// <summary>
        /// SetCustomAnimations, SetTransition and SetReorderingAllowed only return the transaction
        /// here, and their arguments are ignored. Android uses them for transition animations and
        /// to let the operations be optimized.
        /// </summary>
        public TTransaction SetCustomAnimations(int enter, int exit) => (TTransaction)this;

        public TTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => (TTransaction)this;

        public TTransaction SetTransition(int transit) => (TTransaction)this;

        public TTransaction SetReorderingAllowed(bool reorderingAllowed) => (TTransaction)this;

        /// <summary>
        /// Runs the transaction on the main queue; gives its back stack id (or -1).
        /// </summary>
        public int Commit() => _store.Commit(_operations, _addToBackStack, _name);

        public int CommitAllowingStateLoss() => Commit();

        public void CommitNow()
        {
            if (_addToBackStack)
            {
                throw new Java.Lang.IllegalStateException("This transaction is already being added to the back stack");
            }

            _store.CommitNow(_operations);
        }

        public void CommitNowAllowingStateLoss() => CommitNow();
    }
}
