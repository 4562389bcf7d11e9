// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): the command contract with parameterless calls.
using System.Windows.Input;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();

        void Execute();

        bool CanExecute();
    }
}
