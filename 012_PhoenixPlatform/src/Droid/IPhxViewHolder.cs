/*
 * Contract for a view holder that receives its data context before binding.
 */
namespace Phoenix.Platform.Droid
{
    public interface IPhxViewHolder
    {
        void BeforeBind(object dataContext);
    }
}
