/*
 * Holds a search result row that shows or hides an entitlement lock icon and its overlay together.
 * The adapter sets ShowKeyIcon while binding. The setter stores the flag and posts the visibility
 * change to the icon view's message queue, which moves the update onto the UI thread even when the
 * setter runs after an await.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Go.Core.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform;
using Square.Picasso;

namespace Zenvimex.Go.Core.Droid
{
    public class SearchResultMvxRecyclerViewHolder : MvxRecyclerViewHolder, IReuseableMvxRecyclerViewHolder, IMvxBindingContextOwner
    {
		public bool ShowKeyIcon
		{
			get
			{
				return _showKeyIcon;
			}
			set
			{
				_showKeyIcon = value;
				// The posted action reads _showKeyIcon when it runs, not when it is posted, so
				// quick successive sets leave both views showing the last value.
				_lockIcon.Post(() =>
				{
					_lockIcon.Visibility = _showKeyIcon ? ViewStates.Visible : ViewStates.Invisible;
					_entitlementOverlay.Visibility = _showKeyIcon ? ViewStates.Visible : ViewStates.Invisible;
				});
			}
		}

		private ImageView _lockIcon;
		private RelativeLayout _entitlementOverlay;
		private bool _showKeyIcon;

		/// <summary>
		/// Passes a null view and context to the base and looks up neither view field.
		/// </summary>
		public SearchResultMvxRecyclerViewHolder() : base(null, null) {}
		public SearchResultMvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context) 
        {
			_entitlementOverlay = itemView.FindViewById<RelativeLayout>(Resource.Id.EntitlementOverlay);
			_lockIcon = itemView.FindViewById<ImageView>(Resource.Id.entitlementIcon);
		}

		/// <summary>
		/// Does nothing here; the adapter resets the lock state on each bind instead.
		/// </summary>
		public void PrepareForReuse()
        {

        }

		public void AfterBind()
		{
			
		}
	}
}
