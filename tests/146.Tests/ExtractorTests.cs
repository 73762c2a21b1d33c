/*
 * Checks extractor tasks against an in-memory document: the PDF task writing one file per 2D view,
 * the AIM export creating and then updating and deleting entities across two runs, and the split
 * of 2D views among child processes. Each test builds its own document, and the PDF test owns a
 * temp directory it deletes afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.ExtractorUtility;
using Autodesk.Revit.DB;
using Autodesk.RevitExtractor.Data;
using Autodesk.RevitExtractor.Task;
using RevitExtractor.Interop;
using Xunit;

namespace Autodesk.RevitExtractor.Tests
{
    public class ExtractorTests
    {
        /// <summary>
        /// Makes a wall-category direct shape named after the family with " 1" appended, carrying
        /// the family name as its family-name parameter; its caller runs it inside an open
        /// transaction.
        /// </summary>
        private static DirectShape Shape(Document document, string familyName)
        {
            DirectShape shape = DirectShape.CreateElement(document, new ElementId(BuiltInCategory.OST_Walls));
            shape.Name = familyName + " 1";
            shape.AddParameter(new Parameter("Family", familyName, BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM));
            return shape;
        }

        [Fact]
        public void PdfTask_WritesAPdfPerViewAndKeepsTheModelUnchanged()
        {
            var document = new Document();
            var plan = new ViewPlan { Name = "Level 1" };
            document.AddElement(plan);
            // A fresh directory per run, so a stale PDF cannot satisfy the check; it is removed
            // with its contents in finally.
            string outdir = Path.Combine(Path.GetTempPath(), "146-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(outdir);
            try
            {
                var context = new TaskContext(document, new ExtractorOptions { pdf = true, outdirRoot = outdir });
                // Registers the plan as a 2D view to export, keyed by its element id value.
                context.ViewsInformation.Add(new View2DInformation { Id = plan.Id.Value, FilePath = outdir });
                var task = new PDFTask(context);

                Assert.True(task.IsEnabled());
                task.Run();

                // The expected name is the view class, an underscore, a space and the view name,
                // inside a pdf subfolder.
                string pdf = Path.Combine(outdir, "pdf", "ViewPlan_ Level 1.pdf");
                Assert.True(File.Exists(pdf));
                // The file must begin with the PDF header.
                Assert.StartsWith("%PDF", File.ReadAllText(pdf));
                // One Parts entry per written view.
                Assert.Equal(new[] { "complete PDF/2D: " + pdf }, context.Parts);
                Assert.Equal(GeometryNodeStatus.COMPLETE, context.Get2DViews().Single().Status);
                Assert.Equal(outdir, context.Get2DViews().Single().FilePath);
                // The export leaves no transaction open on the document.
                Assert.False(document.IsModifiable);
            }
            finally
            {
                Directory.Delete(outdir, true);
            }
        }

        [Fact]
        public void AimExport_CreatesThenUpdatesAndDeletesEntities()
        {
            var document = new Document();
            DirectShape first, second;
            using (var t = new Transaction(document, "model"))
            {
                t.Start();
                first = Shape(document, "Basic Wall");
                second = Shape(document, "Curtain Wall");
                t.Commit();
            }
            // A new model id on each run, so the first export finds no earlier model.
            var extractor = new AimExtractor(new NullLogger(), "hub", "project", "model-" + Guid.NewGuid().ToString("N"), EnvironmentCode.Dev, "ctx", "v1", "user");
            // context is passed by ref and carried into the second export.
            string context = null;

            AimReport report = extractor.Export(document, ref context);

            Assert.True(report.Success);
            Assert.True(report.AimExportMetrics.IsNewModel);
            Assert.Equal(2, report.AimExportMetrics.RvtMetrics.CreatedElemCount);
            using (var t = new Transaction(document, "delete"))
            {
                t.Start();
                document.Delete(second.Id);
                t.Commit();
            }
            // A second extractor with the same model id and context sees the earlier export:
            // nothing created, one updated, and the deleted shape removed.
            report = new AimExtractor(new NullLogger(), "hub", "project", extractor.ModelId, EnvironmentCode.Dev, "ctx", "v1", "user").Export(document, ref context);
            Assert.False(report.AimExportMetrics.IsNewModel);
            Assert.Equal((0L, 1L, 1L), (report.AimExportMetrics.RvtMetrics.CreatedElemCount, report.AimExportMetrics.RvtMetrics.UpdatedElemCount, report.AimExportMetrics.RvtMetrics.DeletedElemCount));
        }

        [Fact]
        public void Map2dViews_GivesEachChildProcessItsShare()
        {
            var document = new Document();
            var views = Enumerable.Range(1, 4).Select(i => new ViewPlan { Name = "L" + i }).ToList();
            views.ForEach(v => document.AddElement(v));
            // With these options the task is expected to keep the second and fourth of the four
            // views.
            var context = new TaskContext(document, new ExtractorOptions { ProcessNum = 3, ClientType = 2 });

            new Map2dViewListTask(context).Run();

            Assert.Equal(new[] { views[1].Id.Value, views[3].Id.Value }, context.Get2DViews().Select(v => v.Id));
            // Without such options the task refuses to be constructed.
            Assert.Throws<InvalidOperationException>(() => new Map2dViewListTask(new TaskContext(document, new ExtractorOptions())));
        }

        /// <summary>
        /// Discards every message.
        /// </summary>
        private class NullLogger : ISplunkLogger
        {
            public void Log(string message)
            {
            }
        }
    }
}
