using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The parsed home (or kids) bundle: one item per content element, in document order. Content
    /// groups become carousels; the elements are the children of the &lt;content&gt; element, or
    /// the &lt;contentGroup&gt; elements under the root when there is none.
    /// </summary>
    public partial class ZenvimexAPIHomeBundleResponse
    {
        public const string CONTENT_ELEMENT = "content";
        public const string CONTENT_GROUP_ELEMENT = "contentGroup";

        public ZenvimexAPIHomeBundleResponse()
        {
            Content = new List<ContentItem>();
        }

        public List<ContentItem> Content { get; private set; }

        /// <summary>
        /// Reads the bundle. Kids bundles mark their carousels for the kids presenter. Parsing stops
        /// at the element being read when the token is cancelled.
        /// </summary>
        public ZenvimexAPIHomeBundleResponse Convert(XDocument document, bool isKids, CancellationToken cancellationToken)
        {
            Content = new List<ContentItem>();
            if (document == null || document.Root == null)
            {
                return this;
            }

            IEnumerable<XElement> elements = document.Root.Descendants(CONTENT_ELEMENT).Elements();
            if (!elements.Any())
            {
                elements = document.Root.Elements(CONTENT_GROUP_ELEMENT);
            }

            foreach (var element in elements)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                if (element.Name.LocalName == CONTENT_GROUP_ELEMENT)
                {
                    var context = isKids ? new ConverterContext { Presenter = PresentingContext.KIDS } : new ConverterContext();
                    var carousel = new CarouselViewModel(cancellationToken) { IsKidsCarousel = isKids };
                    Content.Add(carousel.Convert(element, typeof(CarouselViewModel), context, CultureInfo.CurrentUICulture));
                }
                else
                {
                    Content.Add(new ContentItem().Convert(element, typeof(ContentItem), null, CultureInfo.CurrentUICulture));
                }
            }
            return this;
        }
    }
}
