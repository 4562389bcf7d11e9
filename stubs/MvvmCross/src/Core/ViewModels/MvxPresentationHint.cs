// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): presentation hints for the view presenter.
namespace MvvmCross.Core.ViewModels
{
    public abstract class MvxPresentationHint
    {
        protected MvxPresentationHint()
            : this(new MvxBundle())
        {
        }

        protected MvxPresentationHint(MvxBundle body)
        {
            Body = body ?? new MvxBundle();
        }

        public MvxBundle Body { get; private set; }
    }

    /// <summary>Asks the presenter to close the view of <see cref="ViewModelToClose"/>.</summary>
    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; private set; }
    }
}
