/*
 * Contract that returns the view for an item, given its parent and a template id.
 */
using Android.Views;

namespace Phoenix.Platform.Droid
{
    public interface IPhxViewSelector
    {
        View GetView(object forItemObject, ViewGroup parent, int templateId);
    }
}
