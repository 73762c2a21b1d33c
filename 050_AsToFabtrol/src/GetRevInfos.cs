/*
 * Writes revision-list rows for each general-arrangement drawing derived from the current model.
 * getRevs walks those documents and opens each drawing file to read its creation date into
 * _drawingCreateDate. It labels the drawing from one of its detail objects, then writes a drawing
 * row. revInfos then adds one row per stored revision and a blank line. Every row goes through
 * RevisionListExport, which appends to exportPath, so the file must already exist with its
 * headers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.DerivedDocuments;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.Services;
using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace AsToFabtrol
{
    class GetRevInfos
    {
        /// <summary>
        /// Elements are read by position: 0 is the mark, 2 the date, 3 the comment. The loop stops
        /// one short of the array length, and any position it does not reach leaves its field as an
        /// empty string.
        /// </summary>
        public void revInfos(DerivedDocumentInfo docInfo, RevisionListExport rl, string exportPath)
        {
            if (docInfo != null)
            {
                // The empty array is replaced by GetRevisions through ref; with zero revisions
                // only the trailing blank line is written.
                string[][] revisions = new string[0][];
                docInfo.GetRevisions(ref revisions);
                for (int i = 0; i < revisions.Length; i++)
                {
                    // Revision numbers are 1-based by position, so the first array entry becomes
                    // revision 1.
                    int revNum = i + 1;
                    string revRev = "";
                    string revDate = "";
                    string revComment = "";
                    for (int j = 0; j < revisions[i].Length-1; j++)
                        switch (j)
                        {
                            case 0: revRev = revisions[i][j]; break;
                            case 2: revDate = revisions[i][j]; break;
                            case 3: revComment = revisions[i][j]; break;
                        }
                    // The first column is left blank so revision rows sit under their drawing row.
                    // "{0,-24} ;" spans 25 characters, matching "# " plus 23 in the column header.
                    string strdwgRevisionsInfos = string.Format("{0,-24} ;{1,-25};{2,-20};{3,-20};{4,-30};{5,-40};{6,-20}", "", revNum, revRev, revDate, revComment, "", "");
                    rl.WriteRevisionListInfos(exportPath, strdwgRevisionsInfos);
                }
                rl.WriteEmptyLine(exportPath);
            }
        }

        /// <summary>
        /// Shared between GetLayoutInfo, which sets it, and getRevs, which reads it for the drawing
        /// row just loaded.
        /// </summary>
        string _drawingCreateDate
        { get; set; }

        /// <summary>
        /// Loads the drawing into a separate Database with no document attached. CloseInput(true)
        /// reads it fully and releases the file before the transaction reads the header block.
        /// </summary>
        public void GetLayoutInfo(string fileName)
        {
            using (Database currentDb = new Database(false, true))
            {
                currentDb.ReadDwgFile(fileName, FileOpenMode.OpenForReadAndAllShare, true, null);
                currentDb.CloseInput(true);
                using (Transaction tr = currentDb.TransactionManager.StartOpenCloseTransaction())
                {
                    _drawingCreateDate = Utils.GetDrawingCreationDate(tr, currentDb);
                }
            }
        }
        public void getRevs(RevisionListExport rl, string exportPath)
        {
            var doc = DocumentManager.GetCurrentDocument();
            if (doc != null)
            {
                var derivedDocs = KernelServices.GetDerivedDocumentsForDwg(doc.CurrentDatabase);
                foreach (var dd in derivedDocs)
                {
                    // Only general-arrangement derived documents produce rows; other types are
                    // skipped.
                    if (dd.GetType() == DerivedDocument.eDocType.kGADerivedDocType)
                    {
                        var fullDwgName = dd.GetFullFileName();
                        // Must run before the row at the end of this block, which formats
                        // _drawingCreateDate.
                        this.GetLayoutInfo(fullDwgName);
                        string strDwg = System.IO.Path.GetFileNameWithoutExtension(fullDwgName);
                        string assetmark = "";
                        string dwgNumber = "";
                        DerivedDocumentInfo docInfo = dd.GetInfo();
                        if (docInfo != null)
                        {
                            // assetmark is used only for the General detail label below.
                            docInfo.GetDwgNo(ref assetmark, ref dwgNumber);
                        }
                        string assetType = "";
                        List<DerivedObject> derivedObjects = new List<DerivedObject>();

                        derivedObjects.AddRange(dd.GetDerivedObjects());
                        // Reversed so the loop starts from the last object. The break after the
                        // switch ends the loop at the first object with detail info, so that
                        // object alone sets assetType.
                        derivedObjects.Reverse();
                        foreach (var obj in derivedObjects)
                        {
                            var info = obj.GetInfo() as DerivedObjectDetailInfo;
                            if (info != null)
                            {
                                string detailedMark = "";
                                switch (info.GetDetailType())
                                {
                                    case DerivedObjectDetailInfo.DetailType.General:
                                        // For example, an assetmark of B12 gives "G [B12]".
                                        assetType = "G" + " " + "[" + assetmark + "]";
                                        break;
                                    case DerivedObjectDetailInfo.DetailType.Multi:
                                        {
                                            string[] mainPartsMulti = info.GetMainPartsDetailed();
                                            if (mainPartsMulti != null && mainPartsMulti.Length > 0)
                                            {
                                                // Only the first detailed part is used; with none,
                                                // the label becomes "A []".
                                                detailedMark = mainPartsMulti[0];
                                            }
                                            assetType = "A" + " " + "[" + detailedMark + "]";
                                            break;
                                        }
                                    case DerivedObjectDetailInfo.DetailType.Single:
                                        {
                                            string[] singleParts = info.GetSinglePartsDetailed();
                                            if (singleParts != null && singleParts.Length > 0)
                                            {
                                                detailedMark = singleParts[0];
                                            }
                                            assetType = "W" + " " + "[" + detailedMark + "]";
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        }
                        // This is the drawing row: revision "0", a blank mark, and the creation
                        // date. assetType stays empty if no detail object was found.
                        string strdwgRevisionsInfos = string.Format("{0,-24} ;{1,-25};{2,-20};{3,-20};{4,-30};{5,-40};{6,-20}", assetType, "0", " ", this._drawingCreateDate.ToString(), "", "", "");
                        rl.WriteRevisionListInfos(exportPath, strdwgRevisionsInfos);
                        // The drawing's own revision rows follow directly below its drawing row.
                        this.revInfos(docInfo, rl, exportPath);
                    }
                }
            }
        }
    }
}
