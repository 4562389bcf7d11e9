using MvvmCross.Droid.Support.V7.RecyclerView;

namespace Zenvimex.Go.Core.Droid
{
    /*
     This interface exits to work around an existing Java memleak.
     Stopgap in place until Java side is fixed to account for [MethodRegistry/UnregisterMethods]
     */
    public interface IReuseableMvxRecyclerViewHolder : IMvxRecyclerViewHolder
    {
        /// <summary>
        /// Called before a recycled holder is bound to new data, to drop state from its previous
        /// item.
        /// </summary>
        void PrepareForReuse();
        //Since bindings should not be moved to bind ctor, this is needed to ensure that all controllers
        //are hooked up since recycler view holds onto controllers and is bound to the viewmodel on the first construction
        void AfterBind();
    }
}
