/*
 * Recycler view holder for an FAQ row that expands or collapses its answer text with an animation
 * when the row is clicked. The click subscription is weak. It is created on attach and disposed on
 * detach or dispose, so a holder listens only while its view is in the window. Two static fields
 * are shared by every holder: ExpandedView tracks the answer currently open, and IsAnimated blocks
 * clicks until the running animation ends. OnBindViewHolder must run once the data context is set,
 * so that answer visibility and ExpandedView match the item's IsExpanded flag.
 */
using System;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Animation;
using Android.Widget;
using Android.Graphics;
using MvvmCross.Platform.Droid.WeakSubscription;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;

namespace Phoenix.Platform.Droid.Client
{
    public class FAQItemViewHolder : MvvmCross.Droid.Support.V7.RecyclerView.MvxRecyclerViewHolder
    {
        /// <summary>
        /// Shared by all holders so a newly expanding row can be animated together with the answer
        /// already open. It is null after a collapse finishes.
        /// </summary>
        private static View ExpandedView;
        /// <summary>
        /// Acts as a lock across every FAQ row: while it is true, clicks on any row are ignored.
        /// Only the animation end handler clears it.
        /// </summary>
        private static bool IsAnimated;

        private TextView answerText;
        private ImageView expandImage;
        private ViewGroup rootLayout;

        private bool _clickOverloaded;
        private IDisposable _expandClickSubscription;

        public event EventHandler<EventArgs> ExpandClick;

        public FAQItemViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            answerText = ItemView.FindViewById<TextView>(Resource.Id.AnswerText);
            expandImage = ItemView.FindViewById<ImageView>(Resource.Id.ExpandImage);
            rootLayout = ItemView.FindViewById<ViewGroup>(Resource.Id.RootLayout);
        }

        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // The guard prevents a second subscription when attach fires again without a detach in
            // between.
            if (_expandClickSubscription == null)
            {
                _expandClickSubscription = this.ItemView.WeakSubscribe(nameof(this.ItemView.Click), OnExpandClick);
            }
        }

        public override void OnDetachedFromWindow()
        {
            _expandClickSubscription?.Dispose();
            _expandClickSubscription = null;
            base.OnDetachedFromWindow();
        }

        private void OnExpandClick(object sender, EventArgs e)
        {
            if (!IsAnimated)
            {
                IsAnimated = true;

                // Handlers run before the animation starts, so the IsExpanded value read in
                // AnimateExpandAndCollapse reflects any change they make.
                ExpandClick?.Invoke(this, e);

                AnimateExpandAndCollapse();
            }
        }

        protected override void Dispose(bool disposing)
        {
            _expandClickSubscription?.Dispose();
            _expandClickSubscription = null;
            base.Dispose(disposing);
        }

        public void OnBindViewHolder()
        {
            if (DataContext is Selection<FAQItem>)
            {
                var item = (Selection<FAQItem>)DataContext;
                // A recycled holder may come from an expanded row, so visibility is reset here
                // from the new item every time it binds.
                answerText.Visibility = item.Identifier.IsExpanded ? ViewStates.Visible : ViewStates.Gone;

                if(item.Identifier.IsExpanded)
                {
                    ExpandedView = answerText;
                }
            }
        }

        private void AnimateExpandAndCollapse()
        {
            if (!(DataContext is Selection<FAQItem>))
                return;

            var item = DataContext as Selection<FAQItem>;

            // Passes the shared ExpandedView together with this row's answer text and its
            // IsExpanded flag, and starts the returned animator set immediately.
            var animatorSet = AnimationUtils.AnimateExpandAndCollapse(rootLayout, ExpandedView, answerText, item.Identifier.IsExpanded);
            animatorSet.Start();
            // On completion, records this answer as the open one, or clears it if the row
            // collapsed, then releases the IsAnimated lock so clicks work again.
            animatorSet.AnimationEnd += (s, e) =>
            {
                // set currently expanded view to be this one after animation has completed
                if (item.Identifier.IsExpanded)
                {
                    ExpandedView = answerText;
                }
                else
                {
                    ExpandedView = null;
                }
                IsAnimated = false;
            };
        }
    }
}
