/*
 * Reads a drawing date from the DATE_DRAW attribute of a HYPERSTEELPAGEHEADER block reference.
 */
using System.Linq;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;


namespace AsToFabtrol
{
    class Utils
    {
        /// <summary>
        /// Needs a transaction open on detDwg. It returns an empty string when the block, a
        /// reference or the attribute is missing.
        /// </summary>
        internal static string GetDrawingCreationDate(Transaction tr, Database detDwg)
        {
            string sDate = "";
            // Read the drawing date from the HYPERSTEELPAGEHEADER block
            string blkLayout = "HYPERSTEELPAGEHEADER";
            string tagDateDraw = "DATE_DRAW";
            BlockTable blkTbl = (BlockTable)tr.GetObject(detDwg.BlockTableId, OpenMode.ForRead);
            if (blkTbl.Has(blkLayout))
            {
                BlockTableRecord blkTblRec = (BlockTableRecord)tr.GetObject(blkTbl[blkLayout], OpenMode.ForRead);
                if (blkTblRec != null)
                {
                    // Lists only the direct references to this block definition.
                    foreach (ObjectId id in blkTblRec.GetBlockReferenceIds(true, true))
                    {
                        BlockReference blkRef = tr.GetObject(id, OpenMode.ForRead, false) as BlockReference;
                        if (blkRef != null && blkRef.Name == blkLayout)
                        {
                            foreach (ObjectId id1 in blkRef.AttributeCollection)
                            {
                                AttributeReference attRef = (AttributeReference)tr.GetObject(id1, OpenMode.ForRead);
                                // The tag match is exact and case-sensitive.
                                if (attRef.Tag == tagDateDraw)
                                {
                                    sDate = attRef.TextString;
                                    break;
                                }
                            }
                        }
                        // Stops at the first reference with a non-empty date; references whose
                        // DATE_DRAW is empty are passed over.
                        if (!string.IsNullOrEmpty(sDate))
                        {
                            break;
                        }
                    }
                }
            }
            return sDate;
        }
    }
}
