namespace Zenvimex.Play.Droid
{
    using System;
    using Android.Support.V7.Widget;
    using Cirrious.CrossCore;
    using DallinEvans.MvvmCross.Droid.MvxRecyclerView;
    using Cirrious.MvvmCross.Binding.BindingContext;
    using Cirrious.MvvmCross.Droid.Binding.Leanback;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Zenvimex.Core.Binding.Droid;
    using Cirrious.MvvmCross.Binding.ExtensionMethods;
    using Phoenix.Platform.Droid;
    using Phoenix.Core.Exceptions;
    using Phoenix.Core;
    
	/// <summary>
	/// Mvx infinite carousel adapter.
	/// </summary>
	public class MvxInfiniteCarouselAdapter : MvxCarouselItemAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Zenvimex.Play.Droid.MvxInfiniteCarouselAdapter"/> class.
		/// </summary>
		/// <param name="templateSelector">Template selector.</param>
		public MvxInfiniteCarouselAdapter(IPhxTemplateSelector templateSelector) : base(templateSelector)
		{
		}

		/// <summary>
		/// Gets the item count.
		/// </summary>
		/// <value>The item count.</value>
		public override int ItemCount
		{
			// Any non-empty source reports int.MaxValue rows so the carousel never reaches an end,
			// and an empty source reports zero.
			get
			{
				if (ItemsSource.Count() > 0)
				{
					return int.MaxValue;
				}
				return 0;
			}
		}
		
		/// <summary>
		/// Gets the raw item.
		/// </summary>
		/// <returns>The raw item.</returns>
		/// <param name="position">Position.</param>
		public override object GetRawItem(int position)
		{	
			// Folds the virtual position back into the source, e.g. with 5 items position 12 maps
			// to item 2. An empty source would divide by zero, but ItemCount is then 0 so no
			// position is requested.
			return base.GetRawItem(position % ItemsSource.Count());
		}
		
		/// <summary>
		/// Ons the bind view holder.
		/// </summary>
		/// <param name="holder">Holder.</param>
		/// <param name="position">Position.</param>
		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			((IMvxRecyclerViewHolder)holder).DataContext = GetRawItem(position);
		}
		
	}
}
