/*
 * Builds a revision-list export for a small project. The test opens a drawing to name the project,
 * fills in project data, and registers derived documents of general-arrangement and other types
 * whose drawing files hold JSON text. It then writes the header parts and the revision blocks and
 * checks the text line by line.
 */
using System.IO;
using AsToFabtrol;
using Autodesk.AdvanceSteel.DerivedDocuments;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Services;
using Xunit;
using CadApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AsToFabtrol.Tests
{
    public class RevisionListTests
    {
        /// <summary>
        /// Writes the JSON under the given name in dir and returns the full path, which a derived
        /// document then uses as its file.
        /// </summary>
        private static string Drawing(string dir, string name, string json)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, json);
            return path;
        }

        [Fact]
        public void RevisionListHasOneBlockPerGeneralArrangementDrawing()
        {
            string dir = Directory.CreateTempSubdirectory("revlist").FullName;
            // The open document's name, without its extension, becomes the first field of the
            // project line.
            CadApplication.DocumentManager.Open(Path.Combine(dir, "Hall-07.dwg"), false);
            ProjectData project = ProjectDataManager.GetProjectData();
            project.SetData(ProjectData.eID.PROJECT_NAME, "Hall");
            project.SetData(ProjectData.eID.PROJECT_NUMBER, "P-42");

            var ga1 = new DerivedDocumentInfo { AssetMark = "GA", DrawingNumber = "1" };
            ga1.AddRevision("A", "jd", "2026-02-01", "first issue", "");
            ga1.AddRevision("B", "jd", "2026-03-01", "beams moved", "");
            // The drawing date comes from the page-header block, not from OTHER, and from
            // whichever entry in that list carries DATE_DRAW.
            string ga1File = Drawing(dir, "GA-1.dwg", "{\"blocks\": {\"OTHER\": [{\"DATE_DRAW\": \"x\"}], \"HYPERSTEELPAGEHEADER\": [{\"TITLE\": \"t\"}, {\"DATE_DRAW\": \"2026-01-15\"}]}}");
            var single = new DerivedObject(new DerivedObjectDetailInfo(DerivedObjectDetailInfo.DetailType.Single, null, new[] { "p1001", "p1002" }));
            var general = new DerivedObject(new DerivedObjectDetailInfo(DerivedObjectDetailInfo.DetailType.General, null, null));
            var ga2Info = new DerivedDocumentInfo { AssetMark = "GA", DrawingNumber = "2" };
            string ga2File = Drawing(dir, "GA-2.dwg", "{\"blocks\": {}}");
            // The derived-document list is reached through a static member, so it is cleared to
            // drop documents left by earlier runs.
            KernelServices.DerivedDocuments.Clear();
            KernelServices.DerivedDocuments.Add(new DerivedDocument(DerivedDocument.eDocType.kGADerivedDocType, ga1File, ga1, general, single, new DerivedObject(new DerivedObjectInfo())));
            // A document of the SP type yields no lines at all; the file ends after the two GA
            // blocks.
            KernelServices.DerivedDocuments.Add(new DerivedDocument(DerivedDocument.eDocType.kSPDerivedDocType, Drawing(dir, "SP-1.dwg", "{}"), new DerivedDocumentInfo()));
            KernelServices.DerivedDocuments.Add(new DerivedDocument(DerivedDocument.eDocType.kGADerivedDocType, ga2File, ga2Info, general));

            string export = Path.Combine(dir, "rev.txt");
            var rl = new RevisionListExport();
            rl.CreateFile(export);
            rl.WriteProjectInfos(export);
            rl.WriteProjectData(export);
            rl.WriteRevisionListInfoHeader(export);
            // getRevs adds one block per GA document after the header lines already written to the
            // same file.
            new GetRevInfos().getRevs(rl, export);

            string[] lines = File.ReadAllLines(export);
            Assert.Equal("# Advance Steel FabTrol Drawing Revision List Version Number : 3.0", lines[0]);
            Assert.StartsWith("  Hall-07             ;P-42                ;Hall                ;", lines[2]);
            Assert.Equal("", lines[4]);
            // GA-1: the last detail object with detail info is the single-part detail.
            Assert.Equal(string.Format("{0,-24} ;{1,-25};{2,-20};{3,-20};{4,-30};{5,-40};{6,-20}", "W [p1001]", "0", " ", "2026-01-15", "", "", ""), lines[5]);
            // Revisions are numbered from 1 in the order they were added, one line each under the
            // drawing line.
            Assert.Equal(string.Format("{0,-24} ;{1,-25};{2,-20};{3,-20};{4,-30};{5,-40};{6,-20}", "", 1, "A", "2026-02-01", "first issue", "", ""), lines[6]);
            Assert.Equal(string.Format("{0,-24} ;{1,-25};{2,-20};{3,-20};{4,-30};{5,-40};{6,-20}", "", 2, "B", "2026-03-01", "beams moved", "", ""), lines[7]);
            Assert.Equal("", lines[8]);
            // GA-2 has no page header: no drawing date, and no revisions.
            Assert.Equal(string.Format("{0,-24} ;{1,-25};{2,-20};{3,-20};{4,-30};{5,-40};{6,-20}", "G [GA]", "0", " ", "", "", "", ""), lines[9]);
            // Each block, including the last one, ends with an empty line.
            Assert.Equal("", lines[10]);
            Assert.Equal(11, lines.Length);
        }
    }
}
