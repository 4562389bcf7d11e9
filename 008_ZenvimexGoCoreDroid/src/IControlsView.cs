namespace Zenvimex.Go.Core.Droid
{
    /*
     This interface exists to abstract the logic required to handle showing and 
     hiding of the player controls on droid.  This logic is required to automatically 
     hide/show the controls and properly resolve the safe (non-control) player area for
     text display. 
    */
    public interface IControlsView
    {
        bool AreControlsVisible { get; }
        bool IsFullscreen { get; }
        /// <summary>
        /// Called on user touch so controls can be shown and the auto-hide timer restarted.
        /// </summary>
        void HandleInteractionTouch();
    }
}
