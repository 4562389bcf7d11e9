// Stand-in for Xamarin.Android's menus (Android.Views: IMenu, IMenuItem, ShowAsAction, MenuInflater):
// a menu keeps its items in order and tells its owner (an activity's options menu, a toolbar) when
// they change; an item keeps its id, title, icon, visibility, action view and action provider.
// A menu resource is read from the part's XML (<menu><item android:id android:title/></menu>).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Views
{
    [Flags]
    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8,
    }

    public partial interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);

        void Clear();

        IMenuItem FindItem(int id);

        bool HasVisibleItems { get; }
    }

    public partial interface IMenuItem
    {
        int ItemId { get; }

        string Title { get; }

        bool IsVisible { get; }

        bool IsEnabled { get; }

        View ActionView { get; }

        IMenuItem SetEnabled(bool enabled);

        IMenuItem SetVisible(bool visible);

        IMenuItem SetActionView(View view);

        IMenuItem SetIcon(Drawable icon);

        void SetShowAsAction(ShowAsAction actionEnum);
    }

    /// <summary>
    /// A menu: its items by order (then by when they were added); Changed after every change.
    /// </summary>
    internal sealed class MenuBuilder : Java.Lang.Object, IMenu
    {
        readonly List<MenuItemImpl> _items = new List<MenuItemImpl>();

        public event EventHandler Changed;

        public IReadOnlyList<IMenuItem> Items => _items.OrderBy(i => i.Order).ToList();

        public bool HasVisibleItems => _items.Any(i => i.IsVisible);

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItemImpl(this, itemId, order, title);
            _items.Add(item);
            OnChanged();
            return item;
        }

        public void Clear()
        {
            _items.Clear();
            OnChanged();
        }

        public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    internal sealed class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        readonly MenuBuilder _menu;
        bool _visible = true;
        bool _enabled = true;
        View _actionView;

        public MenuItemImpl(MenuBuilder menu, int itemId, int order, string title)
        {
            _menu = menu;
            ItemId = itemId;
            Order = order;
            Title = title;
        }

        public int ItemId { get; }

        public int Order { get; }

        public string Title { get; }

        public bool IsVisible => _visible;

        public bool IsEnabled => _enabled;

        public View ActionView => _actionView;

        public Drawable Icon { get; private set; }

        public ShowAsAction ShowAsAction { get; private set; }

        /// <summary>The provider that makes the item's action view (a route button).</summary>
        public Java.Lang.Object ActionProvider { get; set; }

        public IMenuItem SetEnabled(bool enabled) => Change(() => _enabled = enabled);

        public IMenuItem SetVisible(bool visible) => Change(() => _visible = visible);

        public IMenuItem SetActionView(View view) => Change(() => _actionView = view);

        public IMenuItem SetIcon(Drawable icon) => Change(() => Icon = icon);

        public void SetShowAsAction(ShowAsAction actionEnum) => Change(() => ShowAsAction = actionEnum);

        IMenuItem Change(Action change)
        {
            change();
            _menu.OnChanged();
            return this;
        }
    }

    public partial class MenuInflater : Java.Lang.Object
    {
        readonly Context _context;

        public MenuInflater(Context context)
        {
            _context = context;
        }

        /// <summary>Adds the items of the menu resource (its &lt;item&gt;s, with their ids and titles).</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            var android = System.Xml.Linq.XNamespace.Get(Resources.AndroidNamespace);
            var order = 0;
            foreach (var item in Resources.Layout(menuRes).Root.Descendants("item"))
            {
                var title = _context.Resources.ResolveText((string)item.Attribute(android + "title")) ?? string.Empty;
                menu.Add(0, Resources.ReferenceId((string)item.Attribute(android + "id")), order++, title);
            }
        }
    }
}
