namespace Phoenix.Core
{
    public static partial class DelegateEventTypes
    {
        /// <summary>An event that carries one string (the Go app's jump bar: the letter touched).</summary>
        public delegate void StringEvent(string value);
    }
}
