/*
 * Produces the Part 21 text for an alarm type: the upper-cased runtime type name and a
 * parenthesized list of ten positional attributes. The first nine are inherited fields, written in
 * the same order IfcFlowControllerType uses. PredefinedType, declared here, comes last. Absent
 * values print as $, derived ones as *, OwnerHistory as a #EIN reference, and every other value
 * through its own WriteToP21.
 */
using EbInstanceModel;
using System;
using System.IO;

namespace IFC2X3
{
    public class IfcAlarmType : IfcDistributionControlElementType
    {
        /// <summary>
        /// PredefinedType is emitted as the tenth slot, after ElementType. A null field yields $
        /// rather than being skipped, so the attribute count stays fixed.
        /// </summary>
        [ImmediateAttribute()]
        public IfcAlarmTypeEnum PredefinedType;

        public IfcAlarmType() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null)
                p21File.Write("$");
            else if (this.GlobalId.IsDerived)
                p21File.Write("*");
            else
                this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // Only the EIN is written, not the owner history's own attributes; e.g. EIN 3 yields
            // #3.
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
            // There is no null guard here, so HasPropertySets and RepresentationMaps must be
            // assigned before serializing.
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
            // This closes the record. No terminator or instance number is written here.
            p21File.Write(")");
        }
    }
}
