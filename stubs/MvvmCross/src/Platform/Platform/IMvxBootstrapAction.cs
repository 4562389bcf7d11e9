// Stand-in for MvvmCross 5 (MvvmCross.Platform.Platform): an action a setup runs at start-up.
namespace MvvmCross.Platform.Platform
{
    public interface IMvxBootstrapAction
    {
        void Run();
    }
}
