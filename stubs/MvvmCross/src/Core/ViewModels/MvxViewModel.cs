// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxViewModel, the base of view models, with the
// life cycle hooks the loader and the views call.
using System.Threading.Tasks;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>
    /// The loader constructs a view model, calls its public Init methods with the request's
    /// parameters, ReloadState methods with saved state, then <see cref="Start"/>,
    /// <see cref="Prepare"/> and <see cref="Initialize"/>. The views call the View* hooks.
    /// </summary>
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        protected MvxViewModel()
        {
            RequestedBy = MvxRequestedBy.Unknown;
        }

        public MvxRequestedBy RequestedBy { get; set; }

        public virtual void ViewCreated()
        {
        }

        public virtual void ViewAppearing()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappearing()
        {
        }

        public virtual void ViewDisappeared()
        {
        }

        public virtual void ViewDestroy(bool viewFinishing = true)
        {
        }

        /// <summary>Called with the whole parameter bundle; passes it to <see cref="InitFromBundle"/>.</summary>
        public void Init(IMvxBundle parameters)
        {
            InitFromBundle(parameters);
        }

        public void ReloadState(IMvxBundle state)
        {
            ReloadFromBundle(state);
        }

        public virtual void Start()
        {
        }

        public void SaveState(IMvxBundle state)
        {
            SaveStateToBundle(state);
        }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }

        protected virtual void InitFromBundle(IMvxBundle parameters)
        {
        }

        protected virtual void ReloadFromBundle(IMvxBundle state)
        {
        }

        protected virtual void SaveStateToBundle(IMvxBundle bundle)
        {
        }
    }
}
