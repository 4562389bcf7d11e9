using System;

namespace Phoenix.Core
{
    /// <summary>
    /// Navigates to a path with an action before and an action after; the after-action learns
    /// whether the navigation went through.
    /// </summary>
    public partial interface INavigationTransactionFlowWorker : IFlowWorker
    {
        INavigationTransactionFlowWorker WithPreNavigationAction(Action action);

        INavigationTransactionFlowWorker WithNavigationPath(string navigationPath);

        INavigationTransactionFlowWorker WithPostNavigationAction(Action<bool> action);
    }
}
