/*
 * A recycler row for an FAQ entry whose answer text expands and collapses with an animation when
 * the expand image is tapped. A tap runs ExpandClick through the overridden ExecuteCommandOnItem
 * and then animates, while OnBindViewHolder sets the answer's starting visibility from the item's
 * expanded flag. Two static fields are shared by all rows: IsAnimated drops commands while any row
 * animates, and ExpandedView holds the answer currently open, which is passed to the animation
 * helper.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Views;
using System.Windows.Input;
using Android.Support.V7.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform;
using Phoenix.Platform.Droid;
using Android.Widget;
using Phoenix.Core;
using Android.Animation;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;

namespace Zenvimex.Go.Core.Droid
{
	public class FAQItemViewHolder : MvxRecyclerViewHolder
	{
		TextView answerText;
		ImageView expandImage;

		ViewGroup rootLayout;

		public FAQItemViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			answerText = this.ItemView.FindViewById<TextView>(Resource.Id.AnswerText);
			expandImage = this.ItemView.FindViewById<ImageView>(Resource.Id.ExpandImage);
			rootLayout = this.ItemView.FindViewById<ViewGroup>(Resource.Id.RootLayout);
		}

		/// <summary>
		/// Set once the expand image's click handler is attached, so assigning ExpandClick again
		/// never adds a second handler.
		/// </summary>
		bool _clickOverloaded;

		public ICommand ExpandClick
		{
			get { return _expandClick; }
			set
			{
				_expandClick = value;
				if (_expandClick != null) EnsureExpandClickOverloaded();
			}
		}

		void EnsureExpandClickOverloaded()
		{
			if (_clickOverloaded) return;
			_clickOverloaded = true;
			// The handler reads the ExpandClick property when the tap happens, so it runs
			// whichever command is set at that moment.
			expandImage.Click += (sender, args) => ExecuteCommandOnItem(ExpandClick);
		}

		ICommand _expandClick;

		//Have to keep this separated as we want to make sure the animation finishes before allowing the click event
		static View ExpandedView = null; //This avoids having to listenAdapterAttachements and set to null
		static bool IsAnimated = false;

		protected override void ExecuteCommandOnItem(ICommand command)
		{
			// A command that arrives while an animation runs is dropped, not queued. The flag is
			// cleared only in the animation's end handler.
			if (!IsAnimated)
			{
				IsAnimated = true;

				// The command runs first, so AnimateExpandAndCollapse reads IsExpanded after the
				// command has had its effect.
				base.ExecuteCommandOnItem (command);

				AnimateExpandAndCollapse();
			}
		}

		//As we are using OnBindViewHolder, it is early in the view cycle that no layout properties were available yet
		public void OnBindViewHolder()
		{
			if (this.DataContext is Selection<FAQItem>) 
			{
				Selection<FAQItem> item = (Selection<FAQItem>)this.DataContext;
				answerText.Visibility = item.Identifier.IsExpanded ? ViewStates.Visible : ViewStates.Gone;
				if(item.Identifier.IsExpanded) 
				{ 
					ExpandedView = answerText;
				}
			} 
		}

		void AnimateExpandAndCollapse()
		{
			if (!(this.DataContext is Selection<FAQItem>))
				return;

			Selection<FAQItem> item = (Selection<FAQItem>)this.DataContext;

			// The helper gets the answer that was open before, this row's answer and the new
			// expanded state.
			AnimatorSet animSetXY = AnimationUtils.AnimateExpandAndCollapse(rootLayout, ExpandedView, answerText, item.Identifier.IsExpanded);   
			animSetXY.Start();
			// On end, this row's answer is recorded as the open one, or the record is cleared on
			// collapse, and then commands are accepted again.
			animSetXY.AnimationEnd += (object sender, EventArgs e) =>
			{
				if(item.Identifier.IsExpanded)
					ExpandedView = answerText;
				else
					ExpandedView = null;

				IsAnimated = false;
			};
		}
	}
}
