using Android.Views;

namespace Zenvimex.Play.Droid
{
	/// <summary>
	/// These are bit flags, so elements can be combined. For example, Menu | Controls equals 0x09.
	/// None (0) means no element.
	/// </summary>
	[System.Flags]
	public enum NavigationElements
	{
		None = 0x00,
		Menu = 0x01,
		SurfScan = 0x02,
		Synopsis = 0x04,
		Controls = 0x08
	}

	/// <summary>
	/// The order of the members sets their integer values, so inserting a member renumbers every
	/// member after it.
	/// </summary>
	public enum NavigationInput
	{
		// Generic
		UNKNOWN,
		BACK,
		OK,
		UP,
		DOWN,
		ENTER,

		// Video
		LEFT,
		RIGHT,
		FF,
		RW,
		UP_DOWN
	}

	/// <summary>
	/// HandleKeyEvent and HandleInput return true when the input was consumed.
	/// </summary>
	public interface IDiscreteNavigationController
	{
		bool HandleKeyEvent(KeyEvent e);

		bool HandleInput(NavigationInput input);
	}

	public interface IGlobalNavigationController 
	{
		/// <summary>
		/// A global navigation controller passes input on to the discrete controllers chained onto
		/// it.
		/// </summary>
		void AddChainedNavigationController(IDiscreteNavigationController controller);

		void ClearChainedNavigationController();

        void OnPause();

        void OnResume();

		void FocusOn(int targetId);

		/// <summary>
		/// Gets a value indicating whether the navigation bar is 
		/// visible for the current active view.
		/// </summary>
		/// <value><c>true</c> if navigation visible; otherwise, <c>false</c>.</value>
		bool NavigationVisible { get; }

		/// <summary>
		/// Hides the navigation bar 
		/// for the current active view.
		/// </summary>
		void HideNavigation();

		/// <summary>
		/// Shows the navigation bar
		/// for the current active view.
		/// </summary>
		void ShowNavigation();

		/// <summary>
		/// Set input focus on the navigation bar
		/// for the current active view.
		/// </summary>
		void FocusNavigation();
	}

	/// <summary>
	/// MaintainFocus marks a view holder whose item view should keep its focus.
	/// </summary>
	public interface IMaintainFocusViewHolder
	{
		bool MaintainFocus
		{
			get;
			set;
		}

		View ItemView
		{
			get;
		}
	}

	public interface IFocusViewHolder
	{
		void SetFocus(bool hasFocus);
	}
}
