using System;
using System.Threading;
using System.Threading.Tasks;
using Phoenix.Core.Carousels;

namespace Phoenix.Core
{
    /// <summary>
    /// An image that is not known yet. The view shows FallbackImage while Redirect, given this
    /// object (and so its Data), looks the real image up; the result is then set on Target.
    /// Redirected marks that the lookup has been started, so it runs once. Cancelled turns true
    /// when the token given at construction is cancelled, e.g. because the tile was recycled, and
    /// a result arriving after that is dropped.
    /// </summary>
    public partial class PhxRedirectImageInfo : PhxImageViewInfo
    {
        private readonly CancellationToken _cancellationToken;

        public PhxRedirectImageInfo(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;
        }

        public PhxImageViewInfo FallbackImage { get; set; }

        public PhxCatalogItemViewModel Target { get; set; }

        /// <summary>
        /// What Redirect needs to find the image, e.g. an event id.
        /// </summary>
        public string Data { get; set; }

        public Func<PhxRedirectImageInfo, Task<PhxImageViewInfo>> Redirect { get; set; }

        public bool Redirected { get; set; }

        public bool Cancelled => _cancellationToken.IsCancellationRequested;
    }
}
