// Stand-in for the steel host's derived-documents API: a drawing's title-block data (drawing number and revisions).
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.DerivedDocuments
{
    public class DerivedDocumentInfo
    {
        private readonly List<string[]> m_revisions = new List<string[]>();

        public string AssetMark { get; set; } = "";
        public string DrawingNumber { get; set; } = "";

        /// <summary>A revision row: mark, author, date, text, ... (as the title block holds them).</summary>
        public void AddRevision(params string[] row) => m_revisions.Add(row);

        public void GetRevisions(ref string[][] revisions) => revisions = m_revisions.ToArray();

        public void GetDwgNo(ref string assetMark, ref string drawingNumber)
        {
            assetMark = AssetMark;
            drawingNumber = DrawingNumber;
        }
    }
}
