/*
 * A leanback card that shows a blocked message only while its watch button has focus and Blocked
 * is set. Both child views are found lazily on the first measure pass, and a focus handler is
 * attached to the button at that point. Before that first measure, setting Blocked only stores the
 * flag, and the message catches up on the next focus change. Selecting the card fades in its
 * highlight background.
 */
using System;
using Android.Content;
using Android.Support.V17.Leanback.Widget;
using Android.Util;
using Android.Views;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
	[global::Android.Runtime.Register("Zenvimex.Play.Droid.EpisodeDetailCardView")]
	public class EpisodeDetailCardView : BaseCardView 
	{
		/// <summary>
		/// Read by ShowHideBlockedMessage. It is changed only through the Blocked setter, which
		/// re-evaluates the message straight away.
		/// </summary>
		bool _blocked;
		View _watchButton;
		View _blockedMessage;

		public bool Blocked 
		{ 
			get { return _blocked; }
			set 
			{
				_blocked = value;
				ShowHideBlockedMessage();
			}
		}

		public EpisodeDetailCardView(IntPtr ptr, global::Android.Runtime.JniHandleOwnership handle) : base(ptr, handle)
		{
		}

		public EpisodeDetailCardView(Context context) : this (context, null)
		{ }

		public EpisodeDetailCardView(Context context, IAttributeSet attrs) : this (context, attrs, 0)
		{}

		/// <summary>
		/// defStyle is accepted so the three-argument inflation path works, but it is not passed on
		/// to the base constructor.
		/// </summary>
		public EpisodeDetailCardView(Context context, IAttributeSet attrs, int defStyle) : base (context, attrs)
		{}

		public override bool Selected
		{
			get 
			{ 
				return base.Selected; 
			}
			set
			{
				base.Selected = value;

				if (value)
				{
					// Alpha is reset to 0 before the background swap, so the highlight fades in
					// over 400 ms instead of snapping on. Deselecting restores full alpha with no
					// animation.
					Alpha = 0;
					SetBackgroundResource(Resource.Color.search_item_selector);
					Animate().Alpha(1f).SetDuration(400).Start();
				}
				else
				{
					Alpha = 1;
					SetBackgroundColor(Android.Graphics.Color.Transparent);
				}
			}
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure (widthMeasureSpec, heightMeasureSpec);
			FindChildViews ();
		}

		void FindChildViews()
		{
			// The null check makes the lookup and the focus subscription happen once, even though
			// OnMeasure runs many times.
			if (_watchButton == null)
			{
				_watchButton = FindViewById (Resource.Id.watchNowTile);
				_blockedMessage = FindViewById (Resource.Id.recordingTitleLayout);
				_watchButton.FocusChange += (sender, e) => {
					ShowHideBlockedMessage ();
				};
			}
		}

		void ShowHideBlockedMessage()
		{
			if (_watchButton != null) {
				// The alpha checks keep an in-progress or finished fade from being restarted. For
				// example, if the message is already at 1, no fade-in is started again.
				if (_watchButton.HasFocus && _blocked && _blockedMessage.Alpha < 1f) {
					AnimationUtils.FadeIn (_blockedMessage, 400, 1, null);
				} else if (_blockedMessage.Alpha > 0f) {
					AnimationUtils.FadeOut (_blockedMessage, 400, 0, null);
				}
			}
		}
	}
}
