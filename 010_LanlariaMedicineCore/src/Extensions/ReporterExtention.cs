/*
 * Builds a CPR session report from an HTML template and exports it to PDF. GenerateReport loads
 * Pages/Layout.html and fills five tables from lists derived from the session. It then appends
 * chart data and canvases for each 30-second window, saves Pages/Generated.html and returns the
 * document. SaveReportToPdf takes that returned document, asks the user for a file name and
 * renders the document through Syncfusion's IE engine. Template and output paths are relative to
 * the working directory, except GeneratedPath, which is built from the application base directory.
 */
using HtmlAgilityPack;
using Newtonsoft.Json;
using Syncfusion.HtmlConverter;
using Syncfusion.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanlaria.Medicine.Core.Cpr.Reporter;
using Lanlaria.Medicine.Domain.Cpr.Session;

namespace Lanlaria.Medicine.Core.Extensions
{
    public static class ReporterExtention
    {
        /// <summary>
        /// GenerateReport saves through a relative path, so this names the same file only when the
        /// working directory is the application base directory.
        /// </summary>
        public static string GeneratedPath = AppDomain.CurrentDomain.BaseDirectory + "Pages\\Generated.html";

        /// <summary>
        /// Resolved once, when the class is initialized, against the working directory at that
        /// moment.
        /// </summary>
        private static readonly string DocumentPath = new Uri(new FileInfo("Pages/Layout.html").FullName).OriginalString;

        private const int ChartPaintingInterval = 30000;

        public static HtmlDocument GenerateReport(this CprSession session)
        {
            // The template is decoded as windows-1251 whatever charset it declares.
            var htmlWeb = new HtmlWeb {OverrideEncoding = System.Text.Encoding.GetEncoding("windows-1251")};
            var document = htmlWeb.Load(DocumentPath);

            FillDataTable(document, "Table", new HeadTable(session).Data);
            FillDataTable(document, "Table_1", new PauseTable(session).Data);
            FillDataTable(document, "Table_2", new VentilationTable(session).data);
            FillDataTable(document, "Table_3", new CompressionTable(session).Data);
            FillDataTable(document, "Table_4", new EfficiencyTable(session).Data);
            AddCharts(document, new SessionPoints().GetAllCompression(session), new SessionPoints().GetAllVentilation(session), session);

            // Saved before returning, so the generated file exists even if PDF export is never
            // run.
            document.Save(@"Pages/Generated.html");

            return document;
        }

        public static string SaveReportToPdf(this CprSession session, HtmlDocument htmlDocument)
        {
            if (htmlDocument == null)
            {
                throw new Exception("First need to generate a report");
            }

            // ShowDialog is modal and needs an STA thread. Cancelling returns null without
            // converting anything.
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = "Pdf Files (*.pdf)|*.pdf"
            };

            if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return null;
            }

            // AdditionalDelay makes the IE engine wait 1000 ms after loading before it renders,
            // giving page scripts time to draw the charts.
            var htmlConverter = new HtmlToPdfConverter(HtmlRenderingEngine.IE);
            var ieSettings = new IEConverterSettings
            {
                AdditionalDelay = 1000
            };
            htmlConverter.ConverterSettings = ieSettings;

            // Base URL used to resolve relative references in the HTML during conversion.
            var url = new Uri(new FileInfo("Pages/Script").FullName).OriginalString;

            PdfLayoutResult layoutResult;
            var document = htmlConverter.Convert(htmlDocument.DocumentNode.OuterHtml, url, out layoutResult);

            // The PDF document is closed even when Save throws.
            try
            {
                document.Save(saveFileDialog.FileName);
            }
            finally
            {
                document.Close(true);
            }

            return saveFileDialog.FileName;
        }

        /// <summary>
        /// Walks the children of the children of the element with this id. Each node whose
        /// InnerHtml is exactly empty gets the text of the list's first item, and that item is then
        /// removed, so the caller's list is consumed like a queue. Whitespace text counts as
        /// content and is skipped. If the list runs out while empty nodes remain, First throws
        /// InvalidOperationException. A null list fills every empty node with an empty string, and
        /// a missing id makes GetElementbyId return null.
        /// </summary>
        private static void FillDataTable<T>(HtmlDocument htmlDocument, string tableId, ICollection<T> dataList)
        {
            foreach (var node in htmlDocument.GetElementbyId(tableId).ChildNodes.Nodes())
            {
                if (node.InnerHtml != string.Empty)
                {
                    continue;
                }

                string text = null;
                if (dataList != null)
                {
                    var first = dataList.First();
                    text = first != null ? first.ToString() : null;
                }

                node.InnerHtml = text ?? string.Empty;

                dataList?.Remove(dataList.First());
            }
        }

        /// <summary>
        /// Splits the session into ceil(duration / 30000 ms) windows; a 75 s session gives 3
        /// windows. Each window adds two hidden JSON textareas to ChartsAreas and a title and
        /// canvas pair to the canvas element. Compression uses even ids, ventilation the next odd
        /// id, with suffix t for data and c for the canvas. With a missing start or stop time, only
        /// a console message is written.
        /// </summary>
        private static void AddCharts(HtmlDocument htmlDocument, List<Point> compressionPoints, List<Point> ventilationPoints, CprSession session)
        {
            var chartsAreas = htmlDocument.GetElementbyId("ChartsAreas");

            if (!session.StartTime.HasValue || !session.StopTime.HasValue)
            {
                Console.WriteLine("Start or Stop time don't be Null");
                return;
            }

            var totalCharts = Math.Ceiling((session.StopTime - session.StartTime).Value.TotalMilliseconds / ChartPaintingInterval);

            var counter = 0;
            // i advances by 2 so each window owns the id pair i and i + 1: 0/1, then 2/3, then
            // 4/5.
            for (var i = 0; i < totalCharts * 2; i += 2)
            {
                counter += ChartPaintingInterval;

                var compressionListTag = htmlDocument.CreateElement("textarea");
                // Both bounds are inclusive, so a point with x exactly 30000 lands in both the
                // first and the second window.
                compressionListTag.InnerHtml = JsonConvert.SerializeObject(compressionPoints.FindAll((point) => point.x <= counter && point.x >= counter - ChartPaintingInterval));
                compressionListTag.Attributes.Add("id", $"{i}t");
                compressionListTag.Attributes.Add("hidden", "true");
                chartsAreas.ChildNodes.Add(compressionListTag);

                var compressionChartTitle = htmlDocument.CreateElement("h1");
                compressionChartTitle.InnerHtml = "Данные компрессии";
                var canvas = htmlDocument.GetElementbyId("canvas");
                var compressionChart = htmlDocument.CreateElement("canvas");
                compressionChart.Attributes.Add("id", $"{i}c");
                canvas.ChildNodes.Add(compressionChartTitle);
                canvas.ChildNodes.Add(compressionChart);

                var ventilationListTag = htmlDocument.CreateElement("textarea");
                ventilationListTag.InnerHtml = JsonConvert.SerializeObject(ventilationPoints.FindAll((point) => point.x <= counter && point.x >= counter - ChartPaintingInterval));
                ventilationListTag.Attributes.Add("id", $"{i + 1}t");
                ventilationListTag.Attributes.Add("hidden", "true");
                chartsAreas.ChildNodes.Add(ventilationListTag);

                var ventilationChartTitle = htmlDocument.CreateElement("h1");
                ventilationChartTitle.InnerHtml = "Данные вентиляции";
                var ventilationChart = htmlDocument.CreateElement("canvas");
                ventilationChart.Attributes.Add("id", $"{i + 1}c");
                canvas.ChildNodes.Add(ventilationChartTitle);
                canvas.ChildNodes.Add(ventilationChart);
            }
        }
    }
}
