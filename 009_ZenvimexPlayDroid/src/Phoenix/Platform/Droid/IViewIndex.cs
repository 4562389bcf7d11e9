using System;
using MvvmCross.Platform.Core;

namespace Phoenix.Platform.Droid
{
  public interface IViewIndex
  {
    event EventHandler<MvxValueEventArgs<Int32>> IndexChanged;
    /// <summary>
    /// The user flag tells an index set by user input apart from one set by code.
    /// </summary>
    void SetIndex(int index, bool user);
  }
}
