/*
 * Abstract base for dialog flows. It holds display and behaviour settings set through fluent With
 * methods. Each method returns the same worker, so calls can be chained before a subclass's
 * ExecuteAsync reads the settings. It keeps the shown view model only through a weak reference.
 * AwaitWithTimeout races a flow's completion task against a delay.
 */
using System.Threading.Tasks;
using MvvmCross.Platform;
using System.Threading;
using System;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public abstract class DialogFlowWorker : BaseFlowWorker, IDialogFlowWorker
    {
        /// <summary>
        /// Held weakly so the worker does not keep a closed view model alive; subclasses assign it
        /// after navigating.
        /// </summary>
        protected WeakReference _weakViewModel;

        protected IFormattedText Title { get; set; }
        protected IFormattedText Message { get; set; }
        protected IFormattedText Error { get; set; }
        protected IFormattedText Prompt { get; set; }
        /// <summary>
        /// Milliseconds passed to Task.Delay; zero or less makes AwaitWithTimeout wait with no
        /// limit.
        /// </summary>
        protected int Timeout { get; set; }
        protected string Target { get; set; }
        /// <summary>
        /// When true, subclasses leave the view open after completion so another caller can close
        /// it.
        /// </summary>
        protected bool PreventClose { get; set; }
        protected bool ShowFooter { get; set; }
        protected PhxSoundEffect SoundEffect { get; set; }

        public IPhxViewModel ViewModel
        {
            get
            {
                // Returns null when no view model was recorded, when it has been garbage
                // collected, or when the target is not an IPhxViewModel.
                if (_weakViewModel != null && _weakViewModel.IsAlive)
                {
                    return _weakViewModel.Target as IPhxViewModel;
                }
                return null;
            }
        }

        public IDialogFlowWorker WithTitle(IFormattedText title)
        {
            Title = title;
            return this;
        }

        public IDialogFlowWorker WithMessage(IFormattedText message)
        {
            Message = message;
            return this;
        }

        public IDialogFlowWorker WithError(IFormattedText error)
        {
            Error = error;
            return this;
        }

        public IDialogFlowWorker WithPrompt(IFormattedText prompt)
        {
            Prompt = prompt;
            return this;
        }

        public IDialogFlowWorker WithTimeout(int timeout)
        {
            Timeout = timeout;
            return this;
        }

        public IDialogFlowWorker WithTarget(string target)
        {
            Target = target;
            return this;
        }

        public IDialogFlowWorker WithPreventClose(bool preventClose)
        {
            PreventClose = preventClose;
            return this;
        }
        public IDialogFlowWorker WithFooter(bool footer)
        {
            ShowFooter = footer;
            return this;
        }
        public IDialogFlowWorker WithEntrySoundEffect(PhxSoundEffect soundEffect)
        {
            SoundEffect = soundEffect;
            return this;
        }

        /// <summary>
        /// Subclasses that run a dialog must override this, since the base has no view to show.
        /// </summary>
        public override Task<IFlowReceipt> ExecuteAsync()
        {
            throw new NotSupportedException();
        }

        protected async Task<IFlowReceipt> AwaitWithTimeout(Task<IFlowReceipt> flowTask)
        {
            if (Timeout > 0)
            {
				var timeoutCancellationTokenSource = new CancellationTokenSource();

                // Whichever task finishes first wins. For example, with Timeout 5000 a flow that
                // completes after two seconds returns its own receipt, and the pending delay is
                // cancelled.
                if (await Task.WhenAny(flowTask, Task.Delay(Timeout, timeoutCancellationTokenSource.Token)) == flowTask)
                {
                    timeoutCancellationTokenSource.Cancel();
                    return await flowTask;
                }

                // On timeout, the flow task is not awaited. A failed receipt flagged TimedOut is
                // returned instead.
                IFlowReceipt receipt = new FlowReceipt("DIALOGFLOW", false);
                receipt.TimedOut = true;

                return await Task.FromResult<IFlowReceipt>(receipt);
            }

            return await flowTask;
        }
    }
}
