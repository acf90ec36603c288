// Stand-in for Syncfusion's HTML-to-PDF converter (a paid renderer, not rebuilt): hands the page to a document, unrendered.
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.HtmlConverter
{
    public class HtmlToPdfConverter
    {
        public HtmlToPdfConverter(HtmlRenderingEngine engine)
        {
            Engine = engine;
        }

        public HtmlRenderingEngine Engine { get; }

        public IEConverterSettings ConverterSettings { get; set; } = new IEConverterSettings();

        /// <summary>
        /// The page is not rendered: the document keeps its HTML, and baseUrl (where its scripts lie) is not read.
        /// </summary>
        public PdfDocument Convert(string html, string baseUrl, out PdfLayoutResult layoutResult)
        {
            layoutResult = new PdfLayoutResult();
            return new PdfDocument(html);
        }
    }
}
