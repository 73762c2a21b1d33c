/*
 * Serializes a time-series reference relationship as a STEP Part 21 record: a reference to one
 * time series, then a list of document selects. ReferencedTimeSeries is a separate instance, so it
 * is written as "#" plus its EIN, or as "$" when null or "*" when derived. TimeSeriesReferences is
 * passed straight to the list writer and must be set. With an EIN of 4 the record begins
 * IFCTIMESERIESREFERENCERELATIONSHIP(#4,
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;
    using System.Collections.Generic;

    //   ENTITY IfcTimeSeriesReferenceRelationship
    public class IfcTimeSeriesReferenceRelationship : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public IfcTimeSeries ReferencedTimeSeries;
        [ImmediateAttribute]
        public List<IfcDocumentSelect> TimeSeriesReferences;

        public IfcTimeSeriesReferenceRelationship ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTimeSeriesReferenceRelationship
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (ReferencedTimeSeries == null)
                p21File.Write("$");
            else if (ReferencedTimeSeries.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + ReferencedTimeSeries.EIN.ToString());
            p21File.Write(",");
            TimeSeriesReferences.WriteToP21 (p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTimeSeriesReferenceRelationship
} //namespace IFC2X3
