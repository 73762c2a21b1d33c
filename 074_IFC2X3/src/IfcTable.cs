/*
 * Serializes a table as a STEP Part 21 record with its name followed by its list of rows. Name is
 * written inline with the usual "$" and "*" markers. Rows is passed straight to the list writer
 * with no null check, so it must be set before WriteToP21 runs.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;
    using System.Collections.Generic;

    //   ENTITY IfcTable
    public class IfcTable : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public STRING Name;
        [ImmediateAttribute]
        public List<IfcTableRow> Rows;

        public IfcTable ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTable
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            Rows.WriteToP21 (p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTable
} //namespace IFC2X3
