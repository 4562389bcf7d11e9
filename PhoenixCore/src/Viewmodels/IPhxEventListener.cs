namespace Phoenix.Core
{
    /// <summary>
    /// The platform's listener for view events; <see cref="Publish{T}"/> hands it an event.
    /// </summary>
    public partial interface IPhxEventListener
    {
        void Publish<T>(T @event);
    }
}
