using System;
using MvvmCross.Core.ViewModels;

namespace Phoenix.Core
{
    /// <summary>
    /// A command over a delegate; the action runs only while <c>CanExecute</c> is true.
    /// </summary>
    public partial class PhxCommand : MvxCommand
    {
        public PhxCommand(Action execute, Func<bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }

    /// <summary>
    /// A command whose parameter is converted to <typeparamref name="T"/> before the action runs.
    /// </summary>
    public partial class PhxCommand<T> : MvxCommand<T>
    {
        public PhxCommand(Action<T> execute, Func<T, bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
