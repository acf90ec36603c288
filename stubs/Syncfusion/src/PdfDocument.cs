// Stand-in for Syncfusion's HTML-to-PDF converter (a paid renderer, not rebuilt): the document that Convert returns.
using System;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        public PdfDocument(string html)
        {
            Html = html;
        }

        /// <summary>
        /// The page the document was made from.
        /// </summary>
        public string Html { get; private set; }

        public void Save(string fileName)
        {
            throw new NotImplementedException("This stand-in does not write the PDF yet.");
        }

        public void Close(bool completely)
        {
            Html = null;
        }
    }
}
