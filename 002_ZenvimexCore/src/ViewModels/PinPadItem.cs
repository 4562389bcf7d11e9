using System.Linq.Expressions;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Core.ViewModels
{
    /// <summary>
    /// One key on the PIN pad; CommandType says what pressing it does, and Enabled and Title notify
    /// bindings on change.
    /// </summary>
    public class PinPadItem : MvxNotifyPropertyChanged
    {
        public PinPadCommandType CommandType { get; set; }

        bool _enabled;

        /// <summary>
        /// The whole item is enabled or not.
        /// </summary>
        /// <value>Whether the item is enabled.</value>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                RaisePropertyChanged(() => Enabled);
            }
        }

		string _title;

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get { return _title; }
			set
			{
				_title = value;
				RaisePropertyChanged(() => Title);
			}
		}
	}
}
