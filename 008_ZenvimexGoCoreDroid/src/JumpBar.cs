/*
 * A linear layout that handles its own touches. On each touch event it finds the child under the
 * finger by screen coordinates and raises touchEvent with that child's Tag string. Down and Up set
 * and clear the bar's pressed state.
 */
using System;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Graphics;
using static Android.Views.View;
using Zenvimex.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
	class JumpBar : LinearLayout, IOnTouchListener
	{
		public event Phoenix.Core.DelegateEventTypes.StringEvent touchEvent;

		private bool isPointInsideView(float x, float y, ref View view)
		{
			int[] location = new int[2];

			view.GetLocationOnScreen(location);

			// point is inside view bounds
			int viewX = location[0];
			int viewY = location[1];
			// Bounds are exclusive on every side, so a point exactly on an edge matches nothing.
			// For example, a child at screen x 100 with width 40 matches x strictly between 100
			// and 140.
			if (( x > viewX && x < (viewX + view.Width)) &&
				( y > viewY && y < (viewY + view.Height)))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool OnTouch(View v, MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down) this.Pressed = true;
			else if (e.Action == MotionEventActions.Up) this.Pressed = false;

			// The touch is consumed even with no subscriber, so the bar keeps getting the later
			// events of the gesture.
			if (touchEvent == null) return true;

			// Every event is checked, moves included, so dragging raises touchEvent again for each
			// event over a child. The loop stops at the first child that matches.
			for (int i = 0; i < this.ChildCount; i++)
			{
				v = this.GetChildAt(i);

				if (isPointInsideView(e.RawX, e.RawY, ref v))
				{
					touchEvent((string)v.Tag);
					break;
				}
			}

			return true;
		}

		public JumpBar(Context context) :
			this(context, null)
		{}

		public JumpBar(Context context, IAttributeSet attrs) :
			this(context, attrs, 0)
		{}

		public JumpBar(Context context, IAttributeSet attrs, int defStyle) :
			base(context, attrs)
		{
			this.SetOnTouchListener(this);
		}
	}
}
