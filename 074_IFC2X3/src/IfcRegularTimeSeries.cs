/*
 * Writes a time series with a fixed step as a Part 21 entity. It first writes the eight attributes
 * inherited from IfcTimeSeries, then TimeStep, then the Values list. Every attribute except Values
 * goes through the "$"/"*"/own-output choice. Values is written last, directly before the closing
 * parenthesis, with no comma after it.
 */
using System.IO;
using EbInstanceModel;
using System.Collections.Generic;

namespace IFC2X3
{
    public class IfcRegularTimeSeries : IfcTimeSeries	
    {
		/// <summary>
		/// TimeStep is written as the ninth attribute and Values as the tenth. Both come after all
		/// inherited attributes.
		/// </summary>
		[Immediate]
		public IfcTimeMeasure TimeStep ;

		[Immediate]
		public List<IfcTimeSeriesValue> Values ;

        #region Methods
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write( GetType().Name.ToUpper() );
            p21File.Write( "(" );

                        if (Name == null)                              p21File.Write("$");
            else if (Name.IsDerived)                        p21File.Write("*");
            else                                               Name.WriteToP21(p21File);
            p21File.Write(",");

                        if (Description == null)                              p21File.Write("$");
            else if (Description.IsDerived)                        p21File.Write("*");
            else                                               Description.WriteToP21(p21File);
            p21File.Write(",");

                        // StartTime, EndTime and Unit are read through Value, so those wrappers
                        // must be non-null even when the time or unit is absent. The other
                        // inherited attributes are compared to null directly.
                        if (StartTime.Value == null)                              p21File.Write("$");
            else if (StartTime.Value.IsDerived)                        p21File.Write("*");
            else                                               StartTime.WriteToP21(p21File);
            p21File.Write(",");

                        if (EndTime.Value == null)                              p21File.Write("$");
            else if (EndTime.Value.IsDerived)                        p21File.Write("*");
            else                                               EndTime.WriteToP21(p21File);
            p21File.Write(",");

                        if (TimeSeriesDataType == null)                              p21File.Write("$");
            else if (TimeSeriesDataType.IsDerived)                        p21File.Write("*");
            else                                               TimeSeriesDataType.WriteToP21(p21File);
            p21File.Write(",");

                        if (DataOrigin == null)                              p21File.Write("$");
            else if (DataOrigin.IsDerived)                        p21File.Write("*");
            else                                               DataOrigin.WriteToP21(p21File);
            p21File.Write(",");

                        // Example: with Description, UserDefinedDataOrigin and Unit.Value absent,
                        // the record reads
                        // IFCREGULARTIMESERIES(<name>,$,<start>,<end>,<type>,<origin>,$,$,<step>,<values>).
                        if (UserDefinedDataOrigin == null)                              p21File.Write("$");
            else if (UserDefinedDataOrigin.IsDerived)                        p21File.Write("*");
            else                                               UserDefinedDataOrigin.WriteToP21(p21File);
            p21File.Write(",");

                        if (Unit.Value == null)                              p21File.Write("$");
            else if (Unit.Value.IsDerived)                        p21File.Write("*");
            else                                               Unit.WriteToP21(p21File);
            p21File.Write(",");

                        if (TimeStep == null)                              p21File.Write("$");
            else if (TimeStep.IsDerived)                        p21File.Write("*");
            else                                               TimeStep.WriteToP21(p21File);
            p21File.Write(",");

                        // Values has no null or derived test. The list's own WriteToP21 produces
                        // its text, and the ")" written next closes the record.
                        Values.WriteToP21(p21File);
            p21File.Write(")");
        }
        #endregion
    }
}
