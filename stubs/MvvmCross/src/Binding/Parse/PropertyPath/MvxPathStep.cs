// Stand-in for MvvmCross 5 (MvvmCross.Binding.Parse.PropertyPath): one step of a source path.
namespace MvvmCross.Binding.Parse.PropertyPath
{
    /// <summary>A property read by name, or an indexer read with a key (an int or a string).</summary>
    public class MvxPathStep
    {
        private MvxPathStep(string propertyName, object indexKey, bool isIndexer)
        {
            PropertyName = propertyName;
            IndexKey = indexKey;
            IsIndexer = isIndexer;
        }

        public string PropertyName { get; }

        public object IndexKey { get; }

        public bool IsIndexer { get; }

        public static MvxPathStep Property(string propertyName)
        {
            return new MvxPathStep(propertyName, null, false);
        }

        public static MvxPathStep Indexer(object indexKey)
        {
            return new MvxPathStep(null, indexKey, true);
        }

        public override string ToString()
        {
            return IsIndexer ? "[" + IndexKey + "]" : PropertyName;
        }
    }
}
