using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using Zenvimex.Core;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// Plays the PIN view: it follows the texts the flow puts on a PinViewModel (by copy id, from
    /// the moment the view model is shown or built) and types digits through its commands.
    /// </summary>
    public class PinScreen
    {
        readonly List<string> _shown = new List<string>();

        public PinScreen(PinViewModel viewModel)
        {
            ViewModel = viewModel;
            viewModel.PropertyChanged += Record;
        }

        public PinViewModel ViewModel { get; }

        /// <summary>The PIN screen that navigation shows next, watched from the moment it is shown.</summary>
        public static Task<PinScreen> NextShown()
        {
            var source = new TaskCompletionSource<PinScreen>(TaskCreationOptions.RunContinuationsAsynchronously);
            ((FlowApp.ShownViewModels)Mvx.Resolve<IMvxViewDispatcher>()).Shown = viewModel =>
            {
                var pin = viewModel as PinViewModel;
                if (pin != null)
                {
                    source.TrySetResult(new PinScreen(pin));
                }
            };
            return source.Task;
        }

        /// <summary>Waits until the title, message, big message or error has been set to the copy id that many times.</summary>
        public async Task<PinScreen> Shows(string copyId, int times = 1)
        {
            var until = DateTime.UtcNow.AddSeconds(15);
            while (Count(copyId) < times && !(times == 1 && Current().Contains(copyId)))
            {
                if (DateTime.UtcNow > until)
                {
                    throw new TimeoutException("The PIN screen never showed " + copyId + "; it showed " + string.Join(", ", Snapshot()));
                }
                await Task.Delay(10);
            }
            return this;
        }

        /// <summary>Types the digits, then presses the action button if the screen shows one.</summary>
        public void Type(string pin)
        {
            foreach (var digit in pin)
            {
                ViewModel.DigitCommand.Execute(digit.ToString());
            }
            if (ViewModel.ActionButtonVisible)
            {
                ViewModel.ActionCommand.Execute();
            }
        }

        void Record(object sender, PropertyChangedEventArgs e)
        {
            var text = e.PropertyName == nameof(PinViewModel.Title) ? ViewModel.Title
                : e.PropertyName == nameof(PinViewModel.BigMessage) ? ViewModel.BigMessage
                : e.PropertyName == nameof(PinViewModel.Error) ? ViewModel.Error
                : e.PropertyName == nameof(PinViewModel.Message) ? ViewModel.Message
                : null;
            if (text != null && !string.IsNullOrEmpty(text.Id))
            {
                lock (_shown)
                {
                    _shown.Add(text.Id);
                }
            }
        }

        string[] Current()
        {
            return new[] { ViewModel.Title?.Id, ViewModel.BigMessage?.Id, ViewModel.Error?.Id, ViewModel.Message?.Id };
        }

        int Count(string copyId)
        {
            return Snapshot().Count(x => x == copyId);
        }

        List<string> Snapshot()
        {
            lock (_shown)
            {
                return _shown.ToList();
            }
        }
    }
}
