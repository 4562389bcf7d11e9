// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxDefaultViewModelLocator, which constructs a
// view model by IoC and runs Init, ReloadState, Start, Prepare and Initialize.
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Core.ViewModels
{
    public class MvxDefaultViewModelLocator : IMvxViewModelLocator
    {
        public virtual IMvxViewModel Load(Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState)
        {
            if (viewModelType == null)
            {
                throw new ArgumentNullException(nameof(viewModelType));
            }

            if (!typeof(IMvxViewModel).IsAssignableFrom(viewModelType))
            {
                throw new MvxException(viewModelType.FullName + " is not a view model");
            }

            IMvxViewModel viewModel;
            try
            {
                viewModel = (IMvxViewModel)Mvx.IocConstruct(viewModelType);
            }
            catch (Exception ex)
            {
                throw new MvxException("Failed to construct the view model " + viewModelType.FullName + ": " + ex.Message, ex);
            }

            RunViewModelLifecycle(viewModel, parameterValues, savedState);
            return viewModel;
        }

        /// <summary>
        /// Init methods with the parameters, ReloadState methods with the saved state (if any), then
        /// Start, Prepare and Initialize. Initialize runs on without being awaited; its failure is traced.
        /// </summary>
        protected virtual void RunViewModelLifecycle(IMvxViewModel viewModel, IMvxBundle parameterValues, IMvxBundle savedState)
        {
            viewModel.CallBundleMethods("Init", parameterValues);
            if (savedState != null)
            {
                viewModel.CallBundleMethods("ReloadState", savedState);
            }

            viewModel.Start();
            viewModel.Prepare();

            Task initialize;
            try
            {
                initialize = viewModel.Initialize() ?? Task.CompletedTask;
            }
            catch (Exception ex)
            {
                initialize = Task.FromException(ex);
            }

            var name = viewModel.GetType().FullName;
            initialize.ContinueWith(
                t => MvxTrace.Error("Initialize of {0} failed: {1}", name, t.Exception?.GetBaseException()),
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
