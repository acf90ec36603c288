// Stand-in for Syncfusion's HTML-to-PDF converter (a paid renderer, not rebuilt): the engine that ReporterExtention names.
namespace Syncfusion.HtmlConverter
{
    public enum HtmlRenderingEngine
    {
        IE
    }
}
