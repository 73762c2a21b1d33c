/*
 * Writes a time-series schedule to STEP Part 21 text. The schedule holds a list of applicable
 * dates, a schedule type enum and a reference to a time series. WriteToP21 writes the five
 * IfcControl attributes and then these three. Nullable attributes become "$" or "*". The date list
 * is written by an unconditional call instead.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcTimeSeriesSchedule : IfcControl
    {
        /// <summary>
        /// Starts as an empty list, so WriteToP21 can call the list writer without a null check.
        /// </summary>
        [ImmediateAttribute()]
        public List<IfcDateTimeSelect> ApplicableDates = new List<IfcDateTimeSelect>();
        [ImmediateAttribute()]
        public IfcTimeSeriesScheduleTypeEnum TimeSeriesScheduleType = null;
        [ImmediateAttribute()]
        public IfcTimeSeries TimeSeries = null;


        public IfcTimeSeriesSchedule() { }


        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null) p21File.Write("$");
            else if (this.GlobalId.IsDerived) p21File.Write("*");
            else this.GlobalId.WriteToP21(p21File);

            p21File.Write(",");
            if (this.OwnerHistory == null) p21File.Write("$");
            else if (this.OwnerHistory.IsDerived) p21File.Write("*");
            else p21File.Write("#" + this.OwnerHistory.EIN);

            p21File.Write(",");
            if (this.Name == null) p21File.Write("$");
            else if (this.Name.IsDerived) p21File.Write("*");
            else this.Name.WriteToP21(p21File);

            p21File.Write(",");
            if (this.Description == null) p21File.Write("$");
            else if (this.Description.IsDerived) p21File.Write("*");
            else this.Description.WriteToP21(p21File);

            p21File.Write(",");
            if (this.ObjectType == null) p21File.Write("$");
            else if (this.ObjectType.IsDerived) p21File.Write("*");
            else this.ObjectType.WriteToP21(p21File);

            p21File.Write(",");
            // No "$" or "*" branch applies here; the list's own WriteToP21 decides the whole sixth
            // parameter.
            this.ApplicableDates.WriteToP21(p21File);

            p21File.Write(",");
            if (this.TimeSeriesScheduleType == null) p21File.Write("$");
            else if (this.TimeSeriesScheduleType.IsDerived) p21File.Write("*");
            else this.TimeSeriesScheduleType.WriteToP21(p21File);

            p21File.Write(",");
            // The time series is a separate instance, so only "#" plus its EIN is written. EIN 7
            // gives "#7".
            if (this.TimeSeries == null) p21File.Write("$");
            else if (this.TimeSeries.IsDerived) p21File.Write("*");
            else p21File.Write("#" + this.TimeSeries.EIN);

            // TimeSeries is the eighth parameter; the list closes after it.
            p21File.Write(")");
        }
    }

}
