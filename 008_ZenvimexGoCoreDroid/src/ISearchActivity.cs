using Android.Widget;

namespace Zenvimex.Go.Core.Droid
{
    /*
     This interface exists to abstract a way to get at the search activity named "SearchActivity"
    */
    public interface ISearchActivity
    {
        ImageButton SearchButton { get; }
    }
}
