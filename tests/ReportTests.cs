using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using HtmlAgilityPack;
using Lanlaria.Medicine.Core.Cpr.Reporter;
using Lanlaria.Medicine.Core.Extensions;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Cpr;
using Lanlaria.Medicine.Domain.Cpr.Session;
using Newtonsoft.Json;
using Xunit;

namespace RobotPatient.Tests
{
    [Collection(WorkingDirectoryCollection.Name)]
    public class ReportTests
    {
        private readonly List<string> dialogs = new List<string>();

        [Fact]
        public void GenerateReportFillsTheTablesAndAChartPairPer30Seconds()
        {
            using (var program = new StartedProgram())
            {
                CopyPages();
                var service = program.Get<ICprMonoSessionService>();
                Assert.True(Wait.Until(() => program.Get<IDummyDataProvider>().IsAvailable));
                service.StartSession(null);
                var received = 0;
                program.Get<IDummyDataProvider>().CprReceived += frame => Interlocked.Increment(ref received);
                // Two compressions 55 deep with hands in place, a breath, then a compression that opens the next cycle;
                // each frame is read before the next is sent.
                foreach (var breath in new[] { false, false, true, false })
                {
                    foreach (var value in new byte[] { 0, 20, 40, 55, 40, 20, 0 })
                    {
                        var sent = received + 1;
                        program.Mannequin.Send(10, breath ? (byte)0 : value, breath ? value : (byte)0, breath ? (byte)0 : (byte)1);
                        Assert.True(Wait.Until(() => received == sent));
                    }
                }
                var data = service.StopSession();
                var session = new CprSession(data.CompressionCount, data.VentilationCount, data.StartTime.Value, data.StopTime.Value) { StudentName = "Иванов Иван" };
                data.ManekenDatas.ForEach(session.Write);

                session.GenerateReport();

                var page = new HtmlDocument();
                page.Load("Pages/Generated.html", Encoding.GetEncoding("windows-1251"));
                Assert.Equal(new HeadTable(session).Data.Select(value => value ?? ""), Values(page, "Table"));
                Assert.Equal(new PauseTable(session).Data.Select(value => value.ToString()), Values(page, "Table_1"));
                Assert.Equal(new VentilationTable(session).data.Select(value => value.ToString()), Values(page, "Table_2"));
                Assert.Equal(new CompressionTable(session).Data.Select(value => value.ToString()), Values(page, "Table_3"));
                Assert.Equal(new EfficiencyTable(session).Data.Select(value => value.ToString()), Values(page, "Table_4"));
                Assert.Contains("Иванов Иван", Values(page, "Table"));
                Assert.Equal("3", Values(page, "Table_3").First());

                var pairs = (int)Math.Ceiling(session.Time.TotalSeconds / 30);
                Assert.Equal(Enumerable.Range(0, 2 * pairs).Select(i => $"{i}c"), page.GetElementbyId("canvas").Elements("canvas").Select(canvas => canvas.Id));
                var points = page.GetElementbyId("ChartsAreas").Elements("textarea").Select(area => area.InnerText).ToList();
                Assert.Equal(2 * pairs, points.Count);
                Assert.Contains("\"y\":-55", points[0]);
            }
        }

        [Fact]
        public void SaveReportToPdfAsksForTheFileAndWritesTheReportsText()
        {
            using (new TemporaryWorkingDirectory())
            {
                CopyPages();
                var start = DateTime.Now;
                var session = new CprSession(30, 2, start, start.AddSeconds(40)) { StudentName = "Иванов Иван" };
                var document = session.GenerateReport();
                Assert.Throws<Exception>(() => session.SaveReportToPdf(null));
                StartXvfb();

                var file = Path.GetFullPath("report.pdf");
                Assert.Equal(file, InDialog(() => session.SaveReportToPdf(document), $"type --delay 20 {file}", "key Return"));
                using (var pdf = UglyToad.PdfPig.PdfDocument.Open(file))
                {
                    var text = string.Join("\n", pdf.GetPages().Select(pdfPage => pdfPage.Text));
                    Assert.Contains("Иванов Иван", text);
                    Assert.Contains("Отчёт о сердечно-лёгочной реанимации", text);
                    Assert.Contains("Манекен не оживлен", text);
                }

                Assert.Null(InDialog(() => session.SaveReportToPdf(document), "key Escape"));
            }
        }

        [Fact]
        public void TheChartsPointsFollowTheTime()
        {
            using (new TemporaryWorkingDirectory())
            {
                CopyPages();
                var start = DateTime.Now;
                var session = new CprSession(30, 2, start, start.AddSeconds(10));
                // A breath in over a second, then most of it out over two.
                foreach (var (second, ventilation) in new[] { (0, 0), (1, 500), (3, 100) })
                    session.Write(new ManekenData { Ventilation = ventilation, DateTime = start.AddSeconds(second) });

                var chart = session.GenerateReport().GetElementbyId("ChartsAreas").Elements("textarea").ElementAt(1).InnerText;
                var points = JsonConvert.DeserializeObject<List<Point>>(chart).Select(point => point.x).ToList();
                Assert.Equal(11, points.Count);
                Assert.Equal(points.OrderBy(x => x), points);
            }
        }

        /// <summary>
        /// The value cells of a report table, in order.
        /// </summary>
        private static string[] Values(HtmlDocument page, string table)
        {
            return page.GetElementbyId(table).Elements("tr").Select(row => row.Elements("td").Last().InnerText).ToArray();
        }

        /// <summary>
        /// The report's pages as the build ships them, in the working directory, and read from there as at a new start.
        /// </summary>
        private static void CopyPages()
        {
            var pages = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pages");
            foreach (var file in Directory.GetFiles(pages, "*", SearchOption.AllDirectories))
            {
                var copy = "Pages" + file.Substring(pages.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            typeof(ReporterExtention).TypeInitializer.Invoke(null, null);
        }

        /// <summary>
        /// Windows Forms draws on an X server of this process's own, on a display that Xvfb picks; it ends when the
        /// process closes its link.
        /// </summary>
        private static void StartXvfb()
        {
            var xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp -terminate") { UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
        }

        /// <summary>
        /// Opens the dialog and acts on it as a user, with xdotool: on a window of its own, since the window of the
        /// dialog before may still be on the screen for a moment (a typed newline is lost, so Return is a command of
        /// its own). xdotool waits for the window, keeping the X server from ending before Windows Forms opens its link.
        /// </summary>
        private string InDialog(Func<string> show, params string[] commands)
        {
            string result = null;
            var dialog = new Thread(() => result = show()) { IsBackground = true };
            dialog.Start();
            string window = null;
            Assert.True(Wait.Until(() => (window = Xdotool("search --sync --onlyvisible --name '^Save As$'").Except(dialogs).FirstOrDefault()) != null, 60000));
            dialogs.Add(window);
            Xdotool($"windowfocus --sync {window}");
            foreach (var command in commands)
            {
                Xdotool(command);
            }
            Assert.True(dialog.Join(60000));
            return result;
        }

        /// <summary>
        /// Runs xdotool on the test's display, giving up after 30 seconds, and gives the lines it prints.
        /// </summary>
        private static string[] Xdotool(string arguments)
        {
            using (var xdotool = Process.Start(new ProcessStartInfo("sh", $"-c \"timeout 30 xdotool {arguments}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                var output = xdotool.StandardOutput.ReadToEnd();
                xdotool.WaitForExit();
                return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
    }
}
