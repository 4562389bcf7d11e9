/*
 * Canvas source built from an XML string given at construction.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Zenvimex.Core.Carousels
{
    public class StringXMLCanvasDataSource : XMLCanvasDataSource
    {
        private readonly string _xml;

        public StringXMLCanvasDataSource(string xml)
        {
            _xml = xml;
        }

        public override async Task<Canvas> FetchAsync()
        {
            XDocument document = null;
            // Any parse error, including a null string, makes FetchAsync return null without
            // raising OnFetch. The method never awaits, so it completes synchronously.
            try
            {
                document = XDocument.Parse(_xml);
            }
            catch (Exception)
            {
            }

            if (document != null)
            {
                Canvas rootCanvas = XDocumentToCanvas(document);

                OnFetch(rootCanvas);
                return rootCanvas;
            }
            
            return null;
        }
    }
}
