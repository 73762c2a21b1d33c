/*
 * Extends the applied value with a cost type label and a condition text, and writes eight
 * positional attributes: the six inherited ones in the base order, then CostType and Condition.
 * The inherited part repeats the base writer's logic rather than calling it, so any change to the
 * base record has to be mirrored here.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public partial class IfcCostValue : IfcAppliedValue
    {
        [ImmediateAttribute()]
        public IfcLabel CostType;
        [ImmediateAttribute()]
        public IfcText Condition;

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (Name == null)
                p21File.Write('$');
            else if (Name.IsDerived)
                p21File.Write('*');
            else
                Name.WriteToP21(p21File);
            p21File.Write(',');
            if (Description == null)
                p21File.Write('$');
            else if (Description.IsDerived)
                p21File.Write('*');
            else
                Description.WriteToP21(p21File);
            p21File.Write(',');
            // Select attributes are checked through Value, giving $ for an empty select and * for
            // a derived choice.
            if (AppliedValue.Value == null)
                p21File.Write('$');
            else if (AppliedValue.Value.IsDerived)
                p21File.Write('*');
            else
                AppliedValue.WriteToP21(p21File);
            p21File.Write(',');
            if (UnitBasis == null)
                p21File.Write('$');
            else if (UnitBasis.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + UnitBasis.EIN.ToString());
            p21File.Write(',');
            if (ApplicableDate.Value == null)
                p21File.Write('$');
            else if (ApplicableDate.Value.IsDerived)
                p21File.Write('*');
            else
                ApplicableDate.WriteToP21(p21File);
            p21File.Write(',');
            if (FixedUntilDate.Value == null)
                p21File.Write('$');
            else if (FixedUntilDate.Value.IsDerived)
                p21File.Write('*');
            else
                FixedUntilDate.WriteToP21(p21File);
            p21File.Write(',');
            // CostType and Condition come last, as attributes seven and eight, and both are
            // null-checked and written inline. For example, with only CostType set, positions one
            // to six and position eight are all $.
            if (CostType == null)
                p21File.Write('$');
            else if (CostType.IsDerived)
                p21File.Write('*');
            else
                CostType.WriteToP21(p21File);
            p21File.Write(',');
            if (Condition == null)
                p21File.Write('$');
            else if (Condition.IsDerived)
                p21File.Write('*');
            else
                Condition.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}
