// Stand-in for Syncfusion's HTML-to-PDF converter (a paid renderer, not rebuilt): the document that Convert returns.
// Save writes the page's text, not its layout, on A4 pages through PdfPig, in Debian's DejaVu Sans (it has Cyrillic).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        private const string FontPath = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
        private const double FontSize = 10;
        private const double Margin = 50;
        private static readonly string[] Blocks = { "p", "div", "h1", "h2", "h3", "tr", "li", "caption" };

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
            var builder = new PdfDocumentBuilder();
            var font = builder.AddTrueTypeFont(File.ReadAllBytes(FontPath));
            var page = builder.AddPage(PageSize.A4);
            var y = page.PageSize.Height - Margin;
            foreach (var line in Lines())
            {
                if (y < Margin)
                {
                    page = builder.AddPage(PageSize.A4);
                    y = page.PageSize.Height - Margin;
                }
                page.AddText(line, FontSize, new PdfPoint(Margin, y), font);
                y -= FontSize * 1.5;
            }
            File.WriteAllBytes(fileName, builder.Build());
        }

        public void Close(bool completely)
        {
            Html = null;
        }

        /// <summary>
        /// The text a reader sees, one line per block (a table row's cells side by side), without the head, scripts and
        /// hidden elements.
        /// </summary>
        private IEnumerable<string> Lines()
        {
            var page = new HtmlDocument();
            page.LoadHtml(Html);
            foreach (var node in page.DocumentNode.Descendants().Where(node => node.Name == "head" || node.Name == "script" || node.Attributes["hidden"] != null).ToList())
            {
                node.Remove();
            }
            var lines = new List<string>();
            HtmlNode block = null;
            foreach (var node in page.DocumentNode.Descendants().Where(node => node.NodeType == HtmlNodeType.Text))
            {
                var text = Regex.Replace(HtmlEntity.DeEntitize(node.InnerText), @"\s+", " ").Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                var nodeBlock = node.Ancestors().FirstOrDefault(ancestor => Blocks.Contains(ancestor.Name));
                if (lines.Count == 0 || nodeBlock != block)
                {
                    lines.Add(text);
                }
                else
                {
                    lines[lines.Count - 1] += "  " + text;
                }
                block = nodeBlock;
            }
            return lines;
        }
    }
}
