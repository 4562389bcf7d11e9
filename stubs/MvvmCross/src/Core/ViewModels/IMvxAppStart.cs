// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): the app start the setup runs after Initialize.
namespace MvvmCross.Core.ViewModels
{
    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }
}
