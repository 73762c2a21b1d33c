/*
 * Serializes a work plan or schedule header to STEP Part 21 text. It carries an identifier,
 * creation date, list of creators, purpose, duration, total float, start and finish times, a
 * control type enum and a user-defined type label. WriteToP21 writes the five IfcControl
 * attributes and then these ten, as fifteen positional parameters. Date selects are tested through
 * their wrapped Value. The creator list is always written through the list writer. The remaining
 * attributes become "$" when null, "*" when derived, or their own serialization.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcWorkControl : IfcControl
    {
        [ImmediateAttribute()]
        public IfcIdentifier Identifier = null;
        /// <summary>
        /// The three date select fields start as empty wrappers, so unset is detected by a null
        /// Value and not by a null field.
        /// </summary>
        [ImmediateAttribute()]
        public IfcDateTimeSelect CreationDate = new IfcDateTimeSelect();
        /// <summary>
        /// Initialized to an empty list; the writer passes it straight to the list serializer,
        /// which handles persons.
        /// </summary>
        [ImmediateAttribute()]
        public List<IfcPerson> Creators = new List<IfcPerson>();
        [ImmediateAttribute()]
        public IfcLabel Purpose = null;
        [ImmediateAttribute()]
        public IfcTimeMeasure Duration = null;
        [ImmediateAttribute()]
        public IfcTimeMeasure TotalFloat = null;
        [ImmediateAttribute()]
        public IfcDateTimeSelect StartTime = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcDateTimeSelect FinishTime = new IfcDateTimeSelect();
        [ImmediateAttribute()]
        public IfcWorkControlTypeEnum WorkControlType = null;
        [ImmediateAttribute()]
        public IfcLabel UserDefinedControlType = null;


        public IfcWorkControl() { }


        /// <summary>
        /// The fifteen writes follow the field declaration order. Each comma is written before its
        /// attribute so that none trails the last one.
        /// </summary>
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
            if (this.Identifier == null) p21File.Write("$");
            else if (this.Identifier.IsDerived) p21File.Write("*");
            else this.Identifier.WriteToP21(p21File);

            p21File.Write(",");
            // The creation date is tested through its Value but written through the wrapper, which
            // writes the selected date or date-time.
            if (this.CreationDate.Value == null) p21File.Write("$");
            else if (this.CreationDate.Value.IsDerived) p21File.Write("*");
            else this.CreationDate.WriteToP21(p21File);

            p21File.Write(",");
            // The seventh parameter never takes the "$" or "*" branches; what an empty creator
            // list produces is left to the list writer.
            this.Creators.WriteToP21(p21File);

            p21File.Write(",");
            if (this.Purpose == null) p21File.Write("$");
            else if (this.Purpose.IsDerived) p21File.Write("*");
            else this.Purpose.WriteToP21(p21File);

            p21File.Write(",");
            // Duration and TotalFloat are written in that order, 9th and 10th.
            if (this.Duration == null) p21File.Write("$");
            else if (this.Duration.IsDerived) p21File.Write("*");
            else this.Duration.WriteToP21(p21File);

            p21File.Write(",");
            if (this.TotalFloat == null) p21File.Write("$");
            else if (this.TotalFloat.IsDerived) p21File.Write("*");
            else this.TotalFloat.WriteToP21(p21File);

            p21File.Write(",");
            // StartTime and FinishTime follow the floats as the 11th and 12th parameters, using
            // the same Value-based checks as CreationDate.
            if (this.StartTime.Value == null) p21File.Write("$");
            else if (this.StartTime.Value.IsDerived) p21File.Write("*");
            else this.StartTime.WriteToP21(p21File);

            p21File.Write(",");
            if (this.FinishTime.Value == null) p21File.Write("$");
            else if (this.FinishTime.Value.IsDerived) p21File.Write("*");
            else this.FinishTime.WriteToP21(p21File);

            p21File.Write(",");
            // The enum is written before the free-text label, so the fourteenth parameter is
            // always UserDefinedControlType.
            if (this.WorkControlType == null) p21File.Write("$");
            else if (this.WorkControlType.IsDerived) p21File.Write("*");
            else this.WorkControlType.WriteToP21(p21File);

            p21File.Write(",");
            if (this.UserDefinedControlType == null) p21File.Write("$");
            else if (this.UserDefinedControlType.IsDerived) p21File.Write("*");
            else this.UserDefinedControlType.WriteToP21(p21File);

            // Ends the fifteen-parameter list without an instance number or terminator, which this
            // method never writes.
            p21File.Write(")");
        }
    }

}
