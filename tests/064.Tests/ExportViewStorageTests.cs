/*
 * Stores per-view export options and sheet-set choices through two singleton managers, then reads
 * both back in one ExportViewOptionData. Each test first calls Initialize with its own document,
 * because the Instance objects are shared. GetExportViewData reports a different version depending
 * on what was stored.
 */
using System.Linq;
using Autodesk.Revit.Addin.ExportViewSelector;
using Autodesk.Revit.DB;
using Xunit;

namespace ExportViewSelector.Tests
{
    public class ExportViewStorageTests
    {
        /// <summary>
        /// Two named views are added to a fresh document, and their ids are what the assertions
        /// compare.
        /// </summary>
        private static (Document, View, View) NewDocument()
        {
            var doc = new Document();
            var a = new View { Name = "Level 1" };
            var b = new View { Name = "Level 2" };
            doc.AddElement(a);
            doc.AddElement(b);
            return (doc, a, b);
        }

        [Fact]
        public void PerViewOptionsRoundTripThroughProjectInformation()
        {
            var (doc, a, b) = NewDocument();
            using (var t = new Transaction(doc, "Export options"))
            {
                t.Start();
                Assert.True(ExportViewOptionManager.Instance.Initialize(doc));
                Assert.True(ExportViewOptionManager.Instance.SetExportOption(a, true));
                Assert.True(ExportViewOptionManager.Instance.SetExportOption(b, true));
                // Setting a view to false after true removes it, so only b stays selected.
                Assert.True(ExportViewOptionManager.Instance.SetExportOption(a, false));
                t.Commit();
            }

            ExportViewOptionData data = ExportViewOptionHelper.GetExportViewData(doc);

            // With only per-view options saved, the data reports version 1.0.
            Assert.Equal((1, 0), (data.MajorVersion, data.MinorVersion));
            Assert.Equal(new[] { b.Id }, data.ExportViews.Select(v => v.Id));
            Assert.False(ExportViewOptionManager.Instance.GetExportOption(a));
        }

        [Fact]
        public void SheetSetSelectionWinsAndListsEachViewOnce()
        {
            var (doc, a, b) = NewDocument();
            var first = new ViewSheetSet { Name = "First" };
            var second = new ViewSheetSet { Name = "Second" };
            doc.AddElement(first);
            doc.AddElement(second);
            first.ViewIds.AddRange(new[] { a.Id.Value, b.Id.Value });
            second.ViewIds.Add(b.Id.Value);
            using (var t = new Transaction(doc, "Export options"))
            {
                t.Start();
                ExportViewOptionManager.Instance.Initialize(doc);
                ExportViewOptionManager.Instance.SetExportOption(a, true);
                ExportViewSheetSetManager.Instance.Initialize(doc);
                // Both sets are saved, and b belongs to each of them.
                ExportViewSheetSetManager.Instance.SaveExportViewSheetSetIds(new[] { first.Id, second.Id });
                t.Commit();
            }

            ExportViewOptionData data = ExportViewOptionHelper.GetExportViewData(doc);

            // Saving sheet sets raises the reported version to 3.0.
            Assert.Equal((3, 0), (data.MajorVersion, data.MinorVersion));
            Assert.Equal(2, data.ExportViewSets.Count);
            // a and b appear once each, even though b is in both saved sets.
            Assert.Equal(new[] { a.Id, b.Id }, data.ExportViews.Select(v => v.Id));
        }
    }
}
