// Stand-in for MvvmCross 5 (MvvmCross.Binding.Bindings): a binding whose data context can be swapped.
using System;

namespace MvvmCross.Binding.Bindings
{
    public interface IMvxUpdateableBinding : IDisposable
    {
        /// <summary>The source object the path is followed from; setting it re-binds to the new object.</summary>
        object DataContext { get; set; }
    }
}
