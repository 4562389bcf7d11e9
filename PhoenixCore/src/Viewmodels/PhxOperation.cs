namespace Phoenix.Core
{
    /// <summary>
    /// A piece of work of a kind, for an operation queue that runs one at a time.
    /// </summary>
    public interface IPhxOperation<TType>
    {
        TType Type { get; }
    }

    /// <summary>
    /// An operation of a kind with its payload <see cref="P"/>.
    /// </summary>
    public class PhxOperation<TType, TPayload> : IPhxOperation<TType>
    {
        public PhxOperation(TType type, TPayload payload)
        {
            Type = type;
            P = payload;
        }

        public TType Type { get; }

        public TPayload P { get; }
    }
}
