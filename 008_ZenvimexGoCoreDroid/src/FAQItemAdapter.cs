/*
 * A recycler adapter for FAQ rows that inflates the faq_item layout and creates FAQItemViewHolder
 * instances, handing each the expand, click and long-click commands. After the base binding has
 * set a row's data, it calls the holder's own OnBindViewHolder so the answer's visibility follows
 * the item's expanded flag.
 */
using System.Windows.Input;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
	public class FAQItemAdapter : MvxRecyclerAdapter
	{
		public FAQItemAdapter(IMvxAndroidBindingContext context) : base(context)
		{
			ItemTemplateId = Resource.Layout.faq_item;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			// Each holder gets its own binding context on the parent's context and uses the
			// adapter's layout inflater holder.
			var context = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
			// Commands are copied when a holder is created, so a later change to ExpandClick only
			// reaches holders created after it.
			return new FAQItemViewHolder(InflateViewForHolder(parent, viewType, context), context) { ExpandClick = ExpandClick, Click = this.ItemClick, LongClick = this.ItemLongClick };
		}

		ICommand _expandClick;
		public ICommand ExpandClick 
		{
			get { return _expandClick; }
			set 
			{
				if (ReferenceEquals(_expandClick, value))
					return;

				_expandClick = value;
			}
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			base.OnBindViewHolder(holder, position);

			// Holders of any other type get only the base binding.
			if(!(holder is FAQItemViewHolder))
				return;

			(holder as FAQItemViewHolder).OnBindViewHolder();
		}
	}
}
