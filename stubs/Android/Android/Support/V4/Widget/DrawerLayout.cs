// Stand-in for the support library's drawer layout (Android.Support.V4.Widget.DrawerLayout): its
// drawers (the children that the app opens and closes) are shown while open and hidden while
// closed, as Android leaves a closed drawer invisible; a lock keeps a drawer shut; the drawer
// listener hears each opening and closing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View;

    public partial class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;

        readonly HashSet<View> _open = new HashSet<View>();
        IDrawerListener _listener;
        int _lockMode = LockModeUnlocked;

        public DrawerLayout(Context context) : this(context, null)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// A child laid out at a side (layout_gravity start, left, end or right) is a drawer: closed
        /// at first.
        /// </summary>
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            var gravity = (child.LayoutParameters as Android.Widget.FrameLayout.LayoutParams)?.Gravity ?? GravityFlags.NoGravity;
            var horizontal = gravity & GravityFlags.FillHorizontal;
            if (horizontal == GravityFlags.Left || horizontal == GravityFlags.Right)
            {
                child.Visibility = ViewStates.Invisible;
            }
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new Android.Widget.FrameLayout.LayoutParams(Context, attrs);

        public bool IsDrawerOpen(View drawer) => _open.Contains(drawer);

        public void OpenDrawer(View drawer)
        {
            if (_lockMode == LockModeLockedClosed || !_open.Add(drawer))
            {
                return;
            }

            drawer.Visibility = ViewStates.Visible;
            _listener?.OnDrawerOpened(drawer);
        }

        public void CloseDrawer(View drawer)
        {
            if (!_open.Remove(drawer))
            {
                return;
            }

            drawer.Visibility = ViewStates.Invisible;
            _listener?.OnDrawerClosed(drawer);
        }

        public void SetDrawerLockMode(int lockMode)
        {
            _lockMode = lockMode;
            if (lockMode == LockModeLockedClosed)
            {
                foreach (var drawer in new List<View>(_open))
                {
                    CloseDrawer(drawer);
                }
            }
        }

        public void SetDrawerListener(IDrawerListener listener)
        {
            _listener = listener;
        }

        public partial interface IDrawerListener : Android.Runtime.IJavaObject
        {
            void OnDrawerOpened(View drawerView);

            void OnDrawerClosed(View drawerView);
        }
    }
}
