// Stand-in for ExoPlayer 2's metadata (Com.Google.Android.Exoplayer2.Metadata with its Id3 and Emsg
// parts): the entries a track's format may carry. The stand-in's tracks carry none; the types are
// what a listener reads when there are some.
using Android.Runtime;

namespace Com.Google.Android.Exoplayer2.Metadata
{
    public sealed partial class Metadata : Java.Lang.Object
    {
        readonly IEntry[] _entries;

        public Metadata(params IEntry[] entries)
        {
            _entries = entries;
        }

        public int Length()
        {
            return _entries.Length;
        }

        public IEntry Get(int index)
        {
            return _entries[index];
        }

        public partial interface IEntry : IJavaObject
        {
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Metadata.Id3
{
    /// <summary>
    /// An ID3 frame, named by its four-character id.
    /// </summary>
    public abstract partial class Id3Frame : Java.Lang.Object, Metadata.IEntry
    {
        protected Id3Frame(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    public sealed partial class TextInformationFrame : Id3Frame
    {
        public TextInformationFrame(string id, string value) : base(id)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public sealed partial class UrlLinkFrame : Id3Frame
    {
        public UrlLinkFrame(string id, string url) : base(id)
        {
            Url = url;
        }

        public string Url { get; }
    }

    public sealed partial class PrivFrame : Id3Frame
    {
        /// <summary>
        /// Only the owner is kept; ExoPlayer's frame also carries the private data bytes.
        /// </summary>
        public PrivFrame(string owner) : base("PRIV")
        {
            Owner = owner;
        }

        public string Owner { get; }
    }

    public sealed partial class GeobFrame : Id3Frame
    {
        public GeobFrame(string mimeType, string filename, string description) : base("GEOB")
        {
            MimeType = mimeType;
            Filename = filename;
            Description = description;
        }

        public string MimeType { get; }

        public string Filename { get; }

        public string Description { get; }
    }

    public sealed partial class ApicFrame : Id3Frame
    {
        /// <summary>
        /// Only the MIME type and description are kept; ExoPlayer's frame also has the picture type
        /// and picture data.
        /// </summary>
        public ApicFrame(string mimeType, string description) : base("APIC")
        {
            MimeType = mimeType;
            Description = description;
        }

        public string MimeType { get; }

        public string Description { get; }
    }

    public sealed partial class CommentFrame : Id3Frame
    {
        /// <summary>
        /// ExoPlayer's frame also carries the comment text; this one keeps only language and
        /// description.
        /// </summary>
        public CommentFrame(string language, string description) : base("COMM")
        {
            Language = language;
            Description = description;
        }

        public string Language { get; }

        public string Description { get; }
    }
}

namespace Com.Google.Android.Exoplayer2.Metadata.Emsg
{
    /// <summary>
    /// An event message (DASH/MP4 emsg box).
    /// </summary>
    public sealed partial class EventMessage : Java.Lang.Object, Metadata.IEntry
    {
        public EventMessage(string schemeIdUri, string value, long id)
        {
            SchemeIdUri = schemeIdUri;
            Value = value;
            Id = id;
        }

        public string SchemeIdUri { get; }

        public string Value { get; }

        public long Id { get; }
    }
}
