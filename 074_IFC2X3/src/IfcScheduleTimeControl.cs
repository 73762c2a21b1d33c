/*
 * Serializes a schedule timing record to STEP Part 21 text (the exchange format that uses "$" for
 * unset and "*" for derived values). It holds planned, early, late and actual start and finish
 * dates, durations, floats, a critical flag and a completion ratio. WriteToP21 emits them as one
 * positional parameter list after the five attributes inherited from IfcControl. Each parameter's
 * position in the output follows the order of the writes. Reordering the writes or adding fields
 * without adding writes would misalign every later parameter.
 */
using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    /// <summary>
    /// Control entity whose immediate attributes all appear, in declaration order, in the Part 21
    /// output. The inverse attribute is excluded.
    /// </summary>
    public class IfcScheduleTimeControl : IfcControl
    {
        /// <summary>
        /// The date-time select fields are initialized to empty wrappers, so the fields themselves
        /// are never null. "Unset" means the wrapper's Value is null, and the writer tests Value
        /// rather than the field.
        /// </summary>
        [ImmediateAttribute()]
        public IfcDateTimeSelect ActualStart = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcDateTimeSelect EarlyStart = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcDateTimeSelect LateStart = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcDateTimeSelect ScheduleStart = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcDateTimeSelect ActualFinish = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcDateTimeSelect EarlyFinish = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcDateTimeSelect LateFinish = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcDateTimeSelect ScheduleFinish = new IfcDateTimeSelect();
        /// <summary>
        /// Measure fields default to null, and a null measure is written as "$".
        /// </summary>
        [ImmediateAttribute()]
        public IfcTimeMeasure ScheduleDuration = null;
        [ImmediateAttribute()]
        public IfcTimeMeasure ActualDuration = null;
        [ImmediateAttribute()]
        public IfcTimeMeasure RemainingTime = null;
        [ImmediateAttribute()]
        public IfcTimeMeasure FreeFloat = null;
        [ImmediateAttribute()]
        public IfcTimeMeasure TotalFloat = null;
        /// <summary>
        /// Left null, the flag is written as "$" rather than as either truth value.
        /// </summary>
        [ImmediateAttribute()]
        public BOOLEAN IsCritical = null;
        [ImmediateAttribute()]
        public IfcDateTimeSelect StatusTime = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcTimeMeasure StartFloat = null;
        [ImmediateAttribute()]
        public IfcTimeMeasure FinishFloat = null;
        [ImmediateAttribute()]
        public IfcPositiveRatioMeasure Completion = null;
        /// <summary>
        /// Inverse attribute; WriteToP21 never writes it, so it does not count toward the parameter
        /// list.
        /// </summary>
        [InverseAttribute()]
        public IfcRelAssignsTasks ScheduleTimeControlAssigned = null;


        /// <summary>
        /// Leaves every attribute at its default, so a new instance writes
        /// "IFCSCHEDULETIMECONTROL(" followed by 23 "$" entries separated by commas and then ")".
        /// </summary>
        public IfcScheduleTimeControl() { }


        /// <summary>
        /// Writes only the "TYPENAME(...)" body. It writes no instance number or statement
        /// terminator. Each of the 23 attributes is written as "$" when unset, "*" when marked
        /// derived, or its value otherwise.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // Uses the runtime type name, so a subclass that does not override this method writes
            // its own name with this attribute layout.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // The first parameter has no leading comma; every later attribute writes its
            // separating comma before its value.
            if (this.GlobalId == null) p21File.Write("$");
            else if (this.GlobalId.IsDerived) p21File.Write("*");
            else this.GlobalId.WriteToP21(p21File);

            p21File.Write(",");
            // OwnerHistory is another entity instance, so it is written as a reference "#" plus
            // its EIN instead of being written inline. An OwnerHistory with EIN 12 becomes "#12".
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
            // The null and derived checks read the selected Value, but a set value is written
            // through the wrapper's own WriteToP21.
            if (this.ActualStart.Value == null) p21File.Write("$");
            else if (this.ActualStart.Value.IsDerived) p21File.Write("*");
            else this.ActualStart.WriteToP21(p21File);

            p21File.Write(",");
            if (this.EarlyStart.Value == null) p21File.Write("$");
            else if (this.EarlyStart.Value.IsDerived) p21File.Write("*");
            else this.EarlyStart.WriteToP21(p21File);

            p21File.Write(",");
            if (this.LateStart.Value == null) p21File.Write("$");
            else if (this.LateStart.Value.IsDerived) p21File.Write("*");
            else this.LateStart.WriteToP21(p21File);

            p21File.Write(",");
            if (this.ScheduleStart.Value == null) p21File.Write("$");
            else if (this.ScheduleStart.Value.IsDerived) p21File.Write("*");
            else this.ScheduleStart.WriteToP21(p21File);

            p21File.Write(",");
            if (this.ActualFinish.Value == null) p21File.Write("$");
            else if (this.ActualFinish.Value.IsDerived) p21File.Write("*");
            else this.ActualFinish.WriteToP21(p21File);

            p21File.Write(",");
            if (this.EarlyFinish.Value == null) p21File.Write("$");
            else if (this.EarlyFinish.Value.IsDerived) p21File.Write("*");
            else this.EarlyFinish.WriteToP21(p21File);

            p21File.Write(",");
            if (this.LateFinish.Value == null) p21File.Write("$");
            else if (this.LateFinish.Value.IsDerived) p21File.Write("*");
            else this.LateFinish.WriteToP21(p21File);

            p21File.Write(",");
            if (this.ScheduleFinish.Value == null) p21File.Write("$");
            else if (this.ScheduleFinish.Value.IsDerived) p21File.Write("*");
            else this.ScheduleFinish.WriteToP21(p21File);

            // The five duration and float measures follow the eight dates, in this fixed order.
            p21File.Write(",");
            if (this.ScheduleDuration == null) p21File.Write("$");
            else if (this.ScheduleDuration.IsDerived) p21File.Write("*");
            else this.ScheduleDuration.WriteToP21(p21File);

            p21File.Write(",");
            if (this.ActualDuration == null) p21File.Write("$");
            else if (this.ActualDuration.IsDerived) p21File.Write("*");
            else this.ActualDuration.WriteToP21(p21File);

            p21File.Write(",");
            if (this.RemainingTime == null) p21File.Write("$");
            else if (this.RemainingTime.IsDerived) p21File.Write("*");
            else this.RemainingTime.WriteToP21(p21File);

            p21File.Write(",");
            if (this.FreeFloat == null) p21File.Write("$");
            else if (this.FreeFloat.IsDerived) p21File.Write("*");
            else this.FreeFloat.WriteToP21(p21File);

            p21File.Write(",");
            if (this.TotalFloat == null) p21File.Write("$");
            else if (this.TotalFloat.IsDerived) p21File.Write("*");
            else this.TotalFloat.WriteToP21(p21File);

            p21File.Write(",");
            // IsCritical comes between TotalFloat and StatusTime, making it the 19th parameter.
            if (this.IsCritical == null) p21File.Write("$");
            else if (this.IsCritical.IsDerived) p21File.Write("*");
            else this.IsCritical.WriteToP21(p21File);

            p21File.Write(",");
            // StatusTime is the only date select written after the measures, so it is checked
            // through Value like the other dates.
            if (this.StatusTime.Value == null) p21File.Write("$");
            else if (this.StatusTime.Value.IsDerived) p21File.Write("*");
            else this.StatusTime.WriteToP21(p21File);

            p21File.Write(",");
            if (this.StartFloat == null) p21File.Write("$");
            else if (this.StartFloat.IsDerived) p21File.Write("*");
            else this.StartFloat.WriteToP21(p21File);

            p21File.Write(",");
            if (this.FinishFloat == null) p21File.Write("$");
            else if (this.FinishFloat.IsDerived) p21File.Write("*");
            else this.FinishFloat.WriteToP21(p21File);

            p21File.Write(",");
            // Completion is the last (23rd) parameter, so no comma follows it.
            if (this.Completion == null) p21File.Write("$");
            else if (this.Completion.IsDerived) p21File.Write("*");
            else this.Completion.WriteToP21(p21File);

            // Closes the parameter list.
            p21File.Write(")");
        }
    }

}
