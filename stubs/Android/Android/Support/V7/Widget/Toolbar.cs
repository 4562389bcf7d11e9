// Stand-in for the support library's toolbar (Android.Support.V7.Widget.Toolbar): a bar that shows
// its menu's visible items as its children (an item's action view, else a button with its title)
// and raises MenuItemClick when one is clicked (unless the item's action provider takes the click).
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public partial class Toolbar : ViewGroup
    {
        readonly MenuBuilder _menu = new MenuBuilder();

        public Toolbar(Context context) : this(context, null)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _menu.Changed += (sender, e) => ShowItems();
        }

        public IMenu Menu => _menu;

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        void ShowItems()
        {
            RemoveAllViews();
            foreach (var item in _menu.Items)
            {
                if (!item.IsVisible)
                {
                    continue;
                }

                var view = item.ActionView;
                if (view == null)
                {
                    var button = new TextView(Context) { Text = item.Title, Clickable = true, Enabled = item.IsEnabled };
                    button.Click += (sender, e) =>
                    {
                        if ((((MenuItemImpl)item).ActionProvider as Android.Support.V4.View.ActionProvider)?.OnPerformDefaultAction() != true)
                        {
                            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
                        }
                    };
                    view = button;
                }

                (view.Parent as ViewGroup)?.RemoveView(view);
                AddView(view);
            }
        }

        public partial class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }
    }
}
