namespace Phoenix.Core.Theme
{
    /// <summary>
    /// The app theme: colours, sizes and named styles, each under a string key. Adding under a key
    /// that is already there replaces the entry. Getting an unknown key gives null.
    /// </summary>
    public partial interface IPhxResourceContainer
    {
        void AddColor(string key, IPhxColorResource color);

        IPhxColorResource GetColor(string key);

        void AddDimen(string key, IPhxDimenResource dimen);

        IPhxDimenResource GetDimen(string key);

        void AddStyle(string key, PhxViewStyle style);

        PhxViewStyle GetStyle(string key);
    }
}
