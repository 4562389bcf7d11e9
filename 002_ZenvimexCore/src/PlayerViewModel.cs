using Phoenix.Core;
namespace Zenvimex.Core
{
    public partial class PlayerViewModel : PhxViewModel
    {
        public virtual bool AreControlsVisible { get; set; }
        public virtual bool IsPresentedFullScreen { get; set; }
        protected virtual void OnPlayerConfigSet()
        {
            throw new System.NotImplementedException();
        }
        protected virtual void OnPlayerStatusChanged()
        {
            throw new System.NotImplementedException();
        }
        protected virtual PlayerUIConfig CreateUIDefinition(bool isFullscreen)
        {
            throw new System.NotImplementedException();
        }
        protected virtual void CloseCommandExecute()
        {
            throw new System.NotImplementedException();
        }
        protected virtual void SetupPlaybackTimeoutCounter()
        {
            throw new System.NotImplementedException();
        }
    }
}
