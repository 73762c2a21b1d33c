/*
 * Serializes one time-series value as a STEP Part 21 record holding a single list of values. The
 * list writes itself without a null or derived check, so ListValues must be assigned before
 * WriteToP21 runs, and its contents fill everything between the parentheses.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;
    using System.Collections.Generic;

    //   ENTITY IfcTimeSeriesValue
    public class IfcTimeSeriesValue : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public List<IfcValue> ListValues;

        public IfcTimeSeriesValue ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTimeSeriesValue
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            ListValues.WriteToP21 (p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTimeSeriesValue
} //namespace IFC2X3
