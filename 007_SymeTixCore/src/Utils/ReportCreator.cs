/*
 * Builds an HTML training report from a template in the Resources folder. It fills elements found
 * by id with the student, timing, task and result, and returns the whole document as a string.
 * Acts are sorted by time, and consecutive acts with the same name merge into one line with a time
 * range and a repeat count. Sections with nothing to show are removed. CreateReportName gives a
 * base name built from the start time and the student name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using SymeTix.DataAccessCore.Models.Training;

namespace SymeTix.Core.Utils
{
    public static class ReportCreator
    {
        /// <summary>
        /// Resolved against the application base directory, not the working directory.
        /// </summary>
        private static string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "template.html");

        public static string SavePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public static string Create(Training training)
        {
            var document = new HtmlDocument();
            document.Load(templatePath);

            // Every id looked up must exist in the template; GetElementbyId returns null for a
            // missing id, and the assignment then throws.
            var name = document.GetElementbyId("name");
            name.InnerHtml = training.Student.Name;

            var group = document.GetElementbyId("group");
            group.InnerHtml = training.Student.GroupName;

            var startTime = document.GetElementbyId("startTime");
            startTime.InnerHtml = training.StartTime.ToString("dd.MM.yyyy HH:mm");

            var duration = document.GetElementbyId("duration");
            // Only the Hours, Minutes and Seconds components are printed, so whole days in
            // ElapsedTime do not appear.
            duration.InnerHtml = $"{training.ElapsedTime.Hours:00}:{training.ElapsedTime.Minutes:00}:{training.ElapsedTime.Seconds:00}";

            var task = document.GetElementbyId("task");
            task.InnerHtml = training.Name;

            var result = document.GetElementbyId("result");
            result.InnerHtml = training.Result ? "достаточно" : "недостаточно";

            var cycles = new List<string>();

            var cyclesCount = document.GetElementbyId("cyclesCount");
            cyclesCount.InnerHtml = GetCyclesCountText(cycles.Count);

            if (cycles.Count == 0)
            {
                document.GetElementbyId("cyclesInfoIntro").Remove();
                document.GetElementbyId("cyclesContainer").Remove();
            }

            if (training.Acts.Count > 0)
            {
                var acts = document.GetElementbyId("acts");

                var operationRuns = new List<DublicatingOperation>();

                foreach (var operation in training.Acts.OrderBy(x => x.Time))
                {
                    // Because acts are sorted first, only adjacent equal names merge. A at 00:01,
                    // A at 00:03 and B at 00:05 give an A run from 00:01 to 00:03 with count 2,
                    // plus one B run.
                    if (operationRuns.Count > 0 && operationRuns.Last().Operation.Equals(operation.Name))
                    {
                        operationRuns.Last().DublicateCount++;
                        operationRuns.Last().RangeEndTime = operation.Time;
                        continue;
                    }

                    // RangeEndTime stays zero for a new run and is set and printed only once a
                    // second act joins it.
                    operationRuns.Add(new DublicatingOperation() { Operation = operation.Name, RangeStartTime = operation.Time, DublicateCount = 1 });
                }

                operationRuns.ForEach(operation =>
                {
                    string text;

                    if (operation.DublicateCount > 1)
                    {
                        text = $"{operation.RangeStartTime.Hours:00}:{operation.RangeStartTime.Minutes:00}:{operation.RangeStartTime.Seconds:00}-{operation.RangeEndTime.Hours:00}:{operation.RangeEndTime.Minutes:00}:{operation.RangeEndTime.Seconds:00} {operation.Operation} (x{operation.DublicateCount})";
                    }
                    else
                    {
                        text = $"{operation.RangeStartTime.Hours:00}:{operation.RangeStartTime.Minutes:00}:{operation.RangeStartTime.Seconds:00} {operation.Operation}";
                    }

                    acts.ChildNodes.Add(HtmlNode.CreateNode($"<p>{text}</p>"));
                });
            }
            else
            {
                // With no acts, the whole acts table is removed rather than left empty.
                document.GetElementbyId("actsTable").Remove();
            }

            return document.DocumentNode.WriteContentTo();
        }

        /// <summary>
        /// Picks the Russian noun form by the last digit of count: 1 takes one form, 2 to 4
        /// another, and 0 or 5 to 9 a third. A negative count gives a negative remainder and
        /// returns an empty string.
        /// </summary>
        private static string GetCyclesCountText(int count)
        {
            if (count == 0)
                return "не провел циклы";

            var result = $"провел {count % 10 } ";

            switch (count % 10)
            {
                case 1:
                    return result + "цикл";
                case 2:
                case 3:
                case 4:
                    return result + "цикла";
                case 0:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return result + "циклов";
                default:
                    return string.Empty;
            }
        }

        public static string CreateReportName(Training training)
        {
            StringBuilder builder = new StringBuilder();

            // The name is the start time as yyyyMMdd_HHmm, an underscore, then the student name
            // with spaces turned into underscores. It has no file extension, and other characters
            // in the name are kept.
            builder.Append($"{training.StartTime.ToString("yyyyMMdd_HHmm")}");
            builder.Append("_");
            builder.Append(training.Student.Name.Replace(" ", "_"));

            return builder.ToString();
        }
    }
}
