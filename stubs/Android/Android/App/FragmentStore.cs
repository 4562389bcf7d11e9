// Stand-in only (no Xamarin.Android counterpart): the fragment machinery that the framework
// fragments (Android.App.Fragment) and the support fragments (Android.Support.V4.App.Fragment)
// share. A store holds the fragments of one host (an activity or a parent fragment): transactions
// (add, replace, remove, show, hide, detach, attach), the back stack, and the life cycle moves that
// follow the host's state and put each fragment's view into its container.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// What the store needs of a fragment.
    /// </summary>
    internal interface IFragmentNode
    {
        FragmentStore Store { get; set; }

        FragmentStore ChildStore { get; }

        int State { get; set; }

        int ContainerId { get; set; }

        int Id { get; set; }

        string Tag { get; set; }

        bool Hidden { get; set; }

        bool Detached { get; set; }

        bool Removing { get; set; }

        View View { get; }

        View ContainerView { get; set; }

        void Attach();

        void Create();

        View CreateView(ViewGroup container);

        void ActivityCreated();

        void Start();

        void Resume();

        void Pause();

        void Stop();

        void DestroyView();

        void Destroy();

        void HiddenChanged(bool hidden);

        void ActivityResult(int requestCode, Result resultCode, Intent data);
    }

    internal enum FragmentOp
    {
        Add,
        Replace,
        Remove,
        Show,
        Hide,
        Detach,
        Attach,
    }

    internal sealed class FragmentOperation
    {
        public FragmentOp Op;
        public IFragmentNode Fragment;
        public int ContainerId;
        public string Tag;
        public List<IFragmentNode> Replaced = new List<IFragmentNode>();
    }

    internal sealed class BackStackRecord
    {
        public int Id;
        public string Name;
        public List<FragmentOperation> Operations;
    }

    internal sealed class FragmentStore
    {
        public const int None = 0;
        public const int Created = 1;
        public const int ViewCreated = 2;
        public const int Started = 3;
        public const int Resumed = 4;

        readonly List<IFragmentNode> _added = new List<IFragmentNode>();
        readonly List<BackStackRecord> _pending = new List<BackStackRecord>();
        readonly List<bool> _pendingBackStack = new List<bool>();
        readonly Handler _handler = new Handler(Looper.MainLooper);
        int _nextId;

        public FragmentStore(Activity host)
        {
            HostActivity = host;
            State = host.FragmentState;
            host.FragmentStores.Add(this);
        }

        public FragmentStore(Activity host, IFragmentNode parent)
        {
            HostActivity = host;
            Parent = parent;
            State = parent.State;
        }

        public Activity HostActivity { get; }

        /// <summary>
        /// The fragment class this store holds (framework or support).
        /// </summary>
        public Type Kind { get; set; }

        /// <summary>
        /// The manager that gives this store to the program.
        /// </summary>
        public object Manager { get; set; }

        public IFragmentNode Parent { get; }

        public int State { get; private set; }

        public List<BackStackRecord> BackStack { get; } = new List<BackStackRecord>();

        public IReadOnlyList<IFragmentNode> Added => _added;

        public bool IsDestroyed { get; private set; }

        public event EventHandler BackStackChanged;

        public void MoveTo(int state)
        {
            if (state > State)
            {
                ExecutePendingTransactions();
            }

            State = state;
            IsDestroyed = state == None && (Parent == null ? HostActivity.IsFinishing || HostActivity.IsDestroyed : Parent.State == None);
            foreach (var fragment in _added.ToArray())
            {
                Move(fragment, Target(fragment));
            }

            foreach (var record in BackStack.ToArray().Where(_ => state == None))
            {
                foreach (var removed in record.Operations.SelectMany(o => o.Replaced.Concat(new[] { o.Fragment })).Where(f => !_added.Contains(f)))
                {
                    Move(removed, None);
                }
            }
        }

        int Target(IFragmentNode fragment)
        {
            return fragment.Detached ? Math.Min(State, Created) : State;
        }

        public IFragmentNode FindById(int id)
        {
            // Unlike Android, which also looks through fragments that are no longer added but
            // still active, such as those kept by a back stack entry, this lookup sees only added
            // fragments. A fragment removed by a transaction on the back stack is therefore not
            // found by id.
            return _added.LastOrDefault(f => f.Id == id || f.ContainerId == id);
        }

        public IFragmentNode FindByTag(string tag)
        {
            return tag == null ? null : _added.LastOrDefault(f => f.Tag == tag)
                ?? BackStack.SelectMany(r => r.Operations).Select(o => o.Fragment).LastOrDefault(f => f.Tag == tag && f.State > None);
        }

        /// <summary>
        /// Queues a transaction to run on the main queue (as Android commits).
        /// </summary>
        public int Commit(List<FragmentOperation> operations, bool addToBackStack, string name)
        {
            // Unlike Android's commit, nothing here checks whether the host has already saved its
            // state, so a commit after that point is queued and run rather than throwing
            // IllegalStateException.
            var record = new BackStackRecord { Id = addToBackStack ? _nextId++ : -1, Name = name, Operations = operations };
            _pending.Add(record);
            _pendingBackStack.Add(addToBackStack);
            if (_pending.Count == 1)
            {
                _handler.Post(() => ExecutePendingTransactions());
            }

            return record.Id;
        }

        /// <summary>
        /// Android's commitNow runs only this transaction and leaves transactions queued by earlier
        /// commits waiting. This stub runs all of those first, so they take effect before these
        /// operations, and in the same call.
        /// </summary>
        public void CommitNow(List<FragmentOperation> operations)
        {
            ExecutePendingTransactions();
            Run(operations, false);
        }

        public bool ExecutePendingTransactions()
        {
            var any = false;
            while (_pending.Count > 0)
            {
                var record = _pending[0];
                var addToBackStack = _pendingBackStack[0];
                _pending.RemoveAt(0);
                _pendingBackStack.RemoveAt(0);
                Run(record.Operations, addToBackStack);
                if (addToBackStack)
                {
                    BackStack.Add(record);
                    BackStackChanged?.Invoke(this, EventArgs.Empty);
                }

                any = true;
            }

            return any;
        }

        public void PopBackStack(string name, int flags)
        {
            _handler.Post(() => PopBackStackImmediate(name, flags));
        }

        /// <summary>
        /// Undoes the top back stack entry, or the entries above the named one (and it, with the inclusive flag).
        /// </summary>
        public bool PopBackStackImmediate(string name, int flags)
        {
            ExecutePendingTransactions();
            if (BackStack.Count == 0)
            {
                return false;
            }

            var index = BackStack.Count - 1;
            if (name != null)
            {
                index = BackStack.FindLastIndex(r => r.Name == name);
                if (index < 0)
                {
                    return false;
                }

                index += (flags & 1) != 0 ? 0 : 1;
                if (index >= BackStack.Count)
                {
                    return false;
                }
            }

            for (int i = BackStack.Count - 1; i >= index; i--)
            {
                var record = BackStack[i];
                BackStack.RemoveAt(i);
                Undo(record.Operations);
            }

            BackStackChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        void Run(List<FragmentOperation> operations, bool addToBackStack)
        {
            foreach (var operation in operations)
            {
                var fragment = operation.Fragment;
                switch (operation.Op)
                {
                    case FragmentOp.Replace:
                        operation.Replaced.Clear();
                        foreach (var old in _added.Where(f => f.ContainerId == operation.ContainerId && f != fragment).ToArray())
                        {
                            operation.Replaced.Add(old);
                            Remove(old, addToBackStack);
                        }

                        Add(fragment, operation.ContainerId, operation.Tag);
                        break;
                    case FragmentOp.Add:
                        Add(fragment, operation.ContainerId, operation.Tag);
                        break;
                    case FragmentOp.Remove:
                        Remove(fragment, addToBackStack);
                        break;
                    case FragmentOp.Hide:
                        SetHidden(fragment, true);
                        break;
                    case FragmentOp.Show:
                        SetHidden(fragment, false);
                        break;
                    case FragmentOp.Detach:
                        fragment.Detached = true;
                        _added.Remove(fragment);
                        Move(fragment, Math.Min(State, Created));
                        break;
                    case FragmentOp.Attach:
                        fragment.Detached = false;
                        if (!_added.Contains(fragment))
                        {
                            _added.Add(fragment);
                        }

                        Move(fragment, State);
                        break;
                }
            }
        }

        void Undo(List<FragmentOperation> operations)
        {
            foreach (var operation in Enumerable.Reverse(operations))
            {
                var fragment = operation.Fragment;
                switch (operation.Op)
                {
                    case FragmentOp.Replace:
                        Remove(fragment, false);
                        foreach (var old in operation.Replaced)
                        {
                            Add(old, old.ContainerId, old.Tag);
                        }

                        break;
                    case FragmentOp.Add:
                        Remove(fragment, false);
                        break;
                    case FragmentOp.Remove:
                        Add(fragment, fragment.ContainerId, fragment.Tag);
                        break;
                    case FragmentOp.Hide:
                        SetHidden(fragment, false);
                        break;
                    case FragmentOp.Show:
                        SetHidden(fragment, true);
                        break;
                    case FragmentOp.Detach:
                        fragment.Detached = false;
                        _added.Add(fragment);
                        Move(fragment, State);
                        break;
                    case FragmentOp.Attach:
                        fragment.Detached = true;
                        _added.Remove(fragment);
                        Move(fragment, Math.Min(State, Created));
                        break;
                }
            }
        }

        void Add(IFragmentNode fragment, int containerId, string tag)
        {
            if (fragment.Store != null && fragment.Store != this)
            {
                throw new Java.Lang.IllegalStateException("Fragment already added to another host: " + fragment);
            }

            fragment.Store = this;
            fragment.ContainerId = containerId;
            fragment.Id = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            fragment.Removing = false;
            if (!_added.Contains(fragment))
            {
                _added.Add(fragment);
            }

            Move(fragment, Target(fragment));
        }

        /// <summary>
        /// Takes the fragment out; kept (created, without its view) when the transaction is on the back stack.
        /// </summary>
        void Remove(IFragmentNode fragment, bool keep)
        {
            _added.Remove(fragment);
            fragment.Removing = true;
            Move(fragment, keep ? Math.Min(State, Created) : None);
        }

        void SetHidden(IFragmentNode fragment, bool hidden)
        {
            if (fragment.Hidden == hidden)
            {
                return;
            }

            fragment.Hidden = hidden;
            if (fragment.View != null)
            {
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            }

            fragment.HiddenChanged(hidden);
        }

        /// <summary>
        /// Moves a fragment step by step to the target state: attach and create, create its view
        /// (into its container), start, resume; and back down to destroyed and detached.
        /// </summary>
        void Move(IFragmentNode fragment, int target)
        {
            while (fragment.State < target)
            {
                switch (fragment.State)
                {
                    case None:
                        fragment.Attach();
                        fragment.Create();
                        fragment.State = Created;
                        break;
                    case Created:
                        var container = fragment.ContainerView as ViewGroup ?? (fragment.ContainerId != 0 ? FindContainer(fragment.ContainerId) : null);
                        if (fragment.ContainerId != 0 && container == null && fragment.ContainerView == null)
                        {
                            throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + fragment.ContainerId.ToString("x") + " for fragment " + fragment);
                        }

                        var view = fragment.CreateView(container);
                        if (view != null)
                        {
                            if (container != null && view.Parent == null)
                            {
                                container.AddView(view);
                            }

                            if (fragment.Hidden)
                            {
                                view.Visibility = ViewStates.Gone;
                            }
                        }

                        fragment.ActivityCreated();
                        fragment.State = ViewCreated;
                        break;
                    case ViewCreated:
                        fragment.Start();
                        fragment.State = Started;
                        break;
                    case Started:
                        fragment.Resume();
                        fragment.State = Resumed;
                        break;
                }
            }

            while (fragment.State > target)
            {
                switch (fragment.State)
                {
                    case Resumed:
                        fragment.Pause();
                        fragment.State = Started;
                        break;
                    case Started:
                        fragment.Stop();
                        fragment.State = ViewCreated;
                        break;
                    case ViewCreated:
                        var view = fragment.View;
                        fragment.DestroyView();
                        (view?.Parent as ViewGroup)?.RemoveView(view);
                        fragment.State = Created;
                        break;
                    case Created:
                        fragment.Destroy();
                        fragment.State = None;
                        fragment.Store = null;
                        break;
                }
            }
        }

        ViewGroup FindContainer(int id)
        {
            return (Parent != null ? Parent.View?.FindViewById(id) : HostActivity.FindViewById(id)) as ViewGroup;
        }

        internal static List<FragmentOperation> Operation(FragmentOp op, IFragmentNode fragment, int containerId, string tag)
        {
            return new List<FragmentOperation> { new FragmentOperation { Op = op, Fragment = fragment, ContainerId = containerId, Tag = tag } };
        }
    }

    /// <summary>
    /// &lt;fragment android:name="…"/&gt; in a layout: the fragment is made and added with the
    /// element's id and tag, its view going into the element's place.
    /// </summary>
    internal static class FragmentTag
    {
        public static void Add(Context context, View placeholder, System.Xml.Linq.XElement element)
        {
            var attrs = new Android.Util.XmlAttributeSet(element);
            var name = attrs.GetAttributeValue(Android.Content.Res.Resources.AndroidNamespace, "name") ?? attrs.ClassAttribute;
            var type = ComponentTypes.Find(name) ?? throw new Android.Views.InflateException(attrs.PositionDescription + ": no fragment class " + name);
            var fragment = (IFragmentNode)Activator.CreateInstance(type);
            fragment.ContainerView = placeholder;
            var activity = context as Activity ?? throw new Android.Views.InflateException("A <fragment> needs an activity");
            var store = fragment is Fragment ? activity.FragmentManager.Store : ((Android.Support.V4.App.FragmentActivity)activity).SupportFragmentManager.Store;
            store.CommitNow(FragmentStore.Operation(FragmentOp.Add, fragment, placeholder.Id, attrs.GetAttributeValue(Android.Content.Res.Resources.AndroidNamespace, "tag")));
        }
    }
}
