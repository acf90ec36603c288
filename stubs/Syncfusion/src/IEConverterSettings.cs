// Stand-in for Syncfusion's HTML-to-PDF converter (a paid renderer, not rebuilt): the settings that ReporterExtention sets.
namespace Syncfusion.HtmlConverter
{
    public class IEConverterSettings
    {
        /// <summary>
        /// Milliseconds that the page's scripts are given before it is captured.
        /// </summary>
        public int AdditionalDelay { get; set; }
    }
}
