using System.ComponentModel;
using System.Threading.Tasks;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// A change of the synopsis deck's view model buffer: how it changed, the buffer index the
    /// moved view model left and the one it now has, and a task source the view completes once it
    /// has shown the change.
    /// </summary>
    public partial class SynopsisDeckPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public SynopsisDeckPropertyChangedEventArgs(string propertyName) : base(propertyName)
        {
            TaskCompletionSource = new TaskCompletionSource<bool>();
        }

        public SynopsisDeckPropertyChangeHint ChangeHint { get; set; }

        public int OldIndex { get; set; }

        public int NewIndex { get; set; }

        public TaskCompletionSource<bool> TaskCompletionSource { get; private set; }
    }
}
