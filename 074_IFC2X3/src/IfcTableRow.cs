/*
 * Serializes one table row as a STEP Part 21 record containing the cell list, then the heading
 * flag. The list writer receives RowCells unchecked, so it must be non-null. IsHeading falls back
 * to "$" when null or "*" when derived.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;
    using System.Collections.Generic;

    //   ENTITY IfcTableRow
    public class IfcTableRow : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public List<IfcValue> RowCells;
        [ImmediateAttribute]
        public BOOLEAN IsHeading;
        //Inverse Attributes
        [InverseAttribute]
        public IfcTable OfTable;

        public IfcTableRow ()
        {
        }

        /// <summary>
        /// OfTable, the inverse link back to the owning table, is never written; only the two
        /// immediate attributes make up the record.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTableRow
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            RowCells.WriteToP21 (p21File);
            p21File.Write(",");
            if (IsHeading == null)
                p21File.Write("$");
            else if (IsHeading.IsDerived)
                p21File.Write("*");
            else
                IsHeading.WriteToP21(p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTableRow
} //namespace IFC2X3
