using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using static ZalviRo.AcadToolFunctions;


namespace ZalviRo
{
    static class SpecialParts
    {
        /// <summary>
        /// The block is attached after WriteToDb, so the part already exists in the database when
        /// SetBlock runs.
        /// </summary>
        public static SpecialPart CreateSpecialPart(string BlockName, Matrix3d InsertMatrix)
        {
            // "This function creates special part the only role of the special part in the cage is so that the special part underlines the cage block "
            SpecialPart TheBtn = default;
            TheBtn = new SpecialPart(InsertMatrix);
            TheBtn.WriteToDb();
            TheBtn.SetBlock(new ObjectId(GetBlockName(BlockName).OldIdPtr), 1);

            return TheBtn;

        }
    }
}
