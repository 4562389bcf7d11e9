namespace Phoenix.Core
{
    /// <summary>
    /// An app on the device: its package id, how to launch it and how to show it in an app row.
    /// </summary>
    public partial class AppAsset
    {
        /// <summary>
        /// The package id, such as "au.com.zenvimex".
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// What launches the app: a package id or a URL scheme.
        /// </summary>
        public string LoadId { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Where the app sits in an app row; lower comes first.
        /// </summary>
        public int Order { get; set; }

        public ImageInfo Image { get; set; }
    }
}
