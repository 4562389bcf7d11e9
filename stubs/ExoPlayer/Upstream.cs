// Stand-in for ExoPlayer 2's upstream (Com.Google.Android.Exoplayer2.Upstream): data specs, data
// sources and their factories. There is no network here: whether a URI can be opened is decided
// from the URI alone.
using System;
using Android.Content;
using Android.Runtime;

namespace Com.Google.Android.Exoplayer2.Upstream
{
    /// <summary>
    /// What to load: the URI.
    /// </summary>
    public sealed partial class DataSpec : Java.Lang.Object
    {
        public DataSpec(global::Android.Net.Uri uri)
        {
            Uri = uri;
        }

        public global::Android.Net.Uri Uri { get; }
    }

    public partial interface IDataSource : IJavaObject
    {
        /// <summary>
        /// Opens the data; gives its length (C.LengthUnset when unknown) or throws an IOException.
        /// </summary>
        long Open(DataSpec dataSpec);

        void Close();
    }

    public partial interface IDataSourceFactory : IJavaObject
    {
        IDataSource CreateDataSource();
    }

    public sealed partial class DefaultDataSourceFactory : Java.Lang.Object, IDataSourceFactory
    {
        public DefaultDataSourceFactory(Context context, string userAgent)
        {
        }

        public IDataSource CreateDataSource()
        {
            return new DefaultDataSource();
        }
    }

    /// <summary>
    /// Opens http, https and file URIs (a URI without a scheme is a file path). A host under the
    /// reserved top-level domain "invalid" never answers; a file must exist. Any other scheme is
    /// not supported.
    /// </summary>
    internal sealed class DefaultDataSource : Java.Lang.Object, IDataSource
    {
        public long Open(DataSpec dataSpec)
        {
            var uri = dataSpec.Uri;
            var scheme = uri.Scheme?.ToLowerInvariant();
            switch (scheme)
            {
                case "http":
                case "https":
                    var host = uri.Host ?? string.Empty;
                    if (host.Length == 0 || host.Equals("invalid", StringComparison.OrdinalIgnoreCase)
                        || host.EndsWith(".invalid", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Java.IO.IOException("Unable to connect to " + uri);
                    }
                    return C.LengthUnset;
                case null:
                case "file":
                    if (!System.IO.File.Exists(uri.Path))
                    {
                        throw new Java.IO.IOException(uri.Path + ": open failed: ENOENT (No such file or directory)");
                    }
                    return new System.IO.FileInfo(uri.Path).Length;
                default:
                    throw new Java.IO.IOException("Unsupported URI scheme: " + uri);
            }
        }

        public void Close()
        {
        }
    }
}
