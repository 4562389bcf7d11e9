/*
 * Contract for a helper that asynchronously moves a target view between fullscreen and windowed
 * presentation.
 */
using System.Threading.Tasks;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
  public interface ITransitioningDelegate
    {
        void Cleanup();

        void UpdateTarget(PhxDroidView target);

        Task RunFullScreenTransitionAsync(int orientation);

        Task RunWindowedTransitionAsync();
    }

}
