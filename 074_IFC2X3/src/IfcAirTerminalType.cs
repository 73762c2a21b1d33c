/*
 * Writes an air terminal type as one Part 21 instance body: the upper-cased runtime type name
 * followed by ten comma-separated attributes in parentheses. Nine come from inherited fields, in
 * the same sequence IfcFlowTerminalType uses. This class's PredefinedType field is appended as the
 * tenth. Each nullable slot is $ when absent, * when flagged derived, and otherwise the value
 * writes itself.
 */
using EbInstanceModel;
using System;
using System.IO;

namespace IFC2X3
{
    public class IfcAirTerminalType : IfcFlowTerminalType
    {
        /// <summary>
        /// The value object supplies its own text through WriteToP21. This class only chooses
        /// between $, * and that output.
        /// </summary>
        [ImmediateAttribute()]
        public IfcAirTerminalTypeEnum PredefinedType;

        public IfcAirTerminalType() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            // Uses GetType() rather than a literal, so the emitted name matches the instance's
            // actual class, e.g. IFCAIRTERMINALTYPE for this one.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null)
                p21File.Write("$");
            else if (this.GlobalId.IsDerived)
                p21File.Write("*");
            else
                this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // OwnerHistory is written as a #EIN reference, not inline, so the owner history
            // instance must be emitted under that same number in the file.
            if (this.OwnerHistory == null)
                p21File.Write("$");
            else if (this.OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (this.Name == null)
                p21File.Write("$");
            else if (this.Name.IsDerived)
                p21File.Write("*");
            else
                this.Name.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Description == null)
                p21File.Write("$");
            else if (this.Description.IsDerived)
                p21File.Write("*");
            else
                this.Description.WriteToP21(p21File);
            p21File.Write(",");
            if (this.ApplicableOccurrence == null)
                p21File.Write("$");
            else if (this.ApplicableOccurrence.IsDerived)
                p21File.Write("*");
            else
                this.ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            this.HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            this.RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Tag == null)
                p21File.Write("$");
            else if (this.Tag.IsDerived)
                p21File.Write("*");
            else
                this.Tag.WriteToP21(p21File);
            p21File.Write(",");
            if (this.ElementType == null)
                p21File.Write("$");
            else if (this.ElementType.IsDerived)
                p21File.Write("*");
            else
                this.ElementType.WriteToP21(p21File);
            p21File.Write(",");
            if (this.PredefinedType == null)
                p21File.Write("$");
            else if (this.PredefinedType.IsDerived)
                p21File.Write("*");
            else
                this.PredefinedType.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
