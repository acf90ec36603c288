// Stand-in for Syncfusion's HTML-to-PDF converter (a paid renderer, not rebuilt): the layout result that Convert hands out.
namespace Syncfusion.Pdf.Graphics
{
    public class PdfLayoutResult
    {
    }
}
