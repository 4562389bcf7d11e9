/*
 * Binds three optional image buttons in a recycled list item (more, play and IQ, looked up by
 * resource id) to commands. Setting a non-null command wires that button's Click handler once, and
 * the handler passes the command to ExecuteCommandOnItem. Each button has its own view, flag and
 * command fields. The views exist only if the view-taking constructor ran before the commands are
 * set.
 */
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace Zenvimex.Go.Core.Droid
{
    public class LiveMvxRecyclerViewHolder
        : MvxRecyclerViewHolder, IReuseableMvxRecyclerViewHolder
    {
        /// <summary>
        /// Passes a null view and context to the base, so the three image fields stay null and
        /// setting a command wires nothing.
        /// </summary>
        public LiveMvxRecyclerViewHolder() : base(null, null)
        { }

        public LiveMvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context)
              : base(itemView, context)
        {
            // FindViewById can return null when the layout lacks an id; the Ensure methods then
            // skip wiring for that button.
            _expandItemView = itemView.FindViewById<ImageView>(Resource.Id.MoreImageButton);
            _playItemView = itemView.FindViewById<ImageView>(Resource.Id.PlayImageButton);
            _iqItemView = itemView.FindViewById<ImageView>(Resource.Id.IqImageButton);
        }

        private ImageView _expandItemView;
        private bool _expandItemClickOverloaded;
        private ICommand _expandItemClick;
        public ICommand ExpandItemClick
        {
            get { return _expandItemClick; }
            set
            {
                _expandItemClick = value;
                if (_expandItemClick != null)
                    EnsureExpandItemClickOverloaded();
            }
        }

        /// <summary>
        /// The flag is set only after the null-view check, so at most one handler is attached per
        /// holder. The lambda reads ExpandItemClick at click time, so a later replacement command
        /// needs no rewiring.
        /// </summary>
        private void EnsureExpandItemClickOverloaded()
        {
            if (_expandItemClickOverloaded) return;
            if (_expandItemView == null) return;

            _expandItemClickOverloaded = true;
            _expandItemView.Click += (sender, args) => ExecuteCommandOnItem(ExpandItemClick);
        }

        private ImageView _playItemView;
        private bool _playItemClickOverloaded;
        private ICommand _playItemClick;
        public ICommand PlayItemClick
        {
            get { return _playItemClick; }
            set
            {
                _playItemClick = value;
                if (_playItemClick != null)
                    EnsurePlayItemClickOverloaded();
            }
        }

        private void EnsurePlayItemClickOverloaded()
        {
            if (_playItemClickOverloaded) return;
            if (_playItemView == null) return;

            _playItemClickOverloaded = true;
            _playItemView.Click += (sender, args) => ExecuteCommandOnItem(PlayItemClick);
        }

        private ImageView _iqItemView;
        private bool _iqItemClickOverloaded;
        private ICommand _iqItemClick;
        public ICommand IQItemClick
        {
            get { return _iqItemClick; }
            set
            {
                _iqItemClick = value;
                if (_iqItemClick != null)
                    EnsureIQItemClickOverloaded();
            }
        }

        private void EnsureIQItemClickOverloaded()
        {
            if (_iqItemClickOverloaded) return;
            if (_iqItemView == null) return;

            _iqItemClickOverloaded = true;
            _iqItemView.Click += (sender, args) => ExecuteCommandOnItem(IQItemClick);
        }

        /// <summary>
        /// Both hooks are empty, so commands and attached handlers persist when the holder is
        /// reused.
        /// </summary>
        public void PrepareForReuse()
        {
        }

        public void AfterBind()
        {
        }
    }
}
