namespace Phoenix.Core
{
    /// <summary>
    /// An object that can take over the values of a newer copy of itself, so bound views keep
    /// the same instance.
    /// </summary>
    public partial interface IUpdateProperties<T>
    {
        void UpdateProperties(T obj);
    }
}
