/*
 * Describes a named value with a description, the value itself, a unit basis and two dates, and
 * writes these six immediate attributes as a positional record. The three inverse lists are not
 * written. Select-typed attributes are tested through their Value, so an empty select gives $ even
 * though the select object itself exists.
 */
using EbInstanceModel;
using System.IO;
using System.Collections.Generic;

namespace IFC2X3
{
    public partial class IfcAppliedValue : P21Instance
    {
        [ImmediateAttribute()]
        public IfcLabel Name;
        [ImmediateAttribute()]
        public IfcText Description;
        [ImmediateAttribute()]
        public IfcAppliedValueSelect AppliedValue;
        [ImmediateAttribute()]
        public IfcMeasureWithUnit UnitBasis;
        [ImmediateAttribute()]
        public IfcDateTimeSelect ApplicableDate;
        [ImmediateAttribute()]
        public IfcDateTimeSelect FixedUntilDate;
        [InverseAttribute()]
        public List<IfcReferencesValueDocument> ValuesReferenced;
        [InverseAttribute()]
        public List<IfcAppliedValueRelationship> ValueOfComponents;
        [InverseAttribute()]
        public List<IfcAppliedValueRelationship> IsComponentIn;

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
            // AppliedValue is a select, so the null and derived checks look at the chosen Value;
            // when one is set, the select's own writer emits it.
            if (AppliedValue.Value == null)
                p21File.Write('$');
            else if (AppliedValue.Value.IsDerived)
                p21File.Write('*');
            else
                AppliedValue.WriteToP21(p21File);
            p21File.Write(',');
            // UnitBasis is an entity and goes out as # plus its EIN.
            if (UnitBasis == null)
                p21File.Write('$');
            else if (UnitBasis.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + UnitBasis.EIN.ToString());
            p21File.Write(',');
            // Both dates follow the same select rule as AppliedValue, and the order ApplicableDate
            // then FixedUntilDate fixes them at positions five and six.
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
            p21File.Write(')');
        }
    }
}
