/*
 * Writes a filter type as a P21 instance of ten attributes. The first nine are the type-level ones
 * from GlobalId through ElementType, and the class's own PredefinedType comes last. Each scalar
 * becomes "$" when null, "*" when derived, or its own written value. OwnerHistory is the only
 * attribute written as a "#" plus EIN reference. The two lists are written directly.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcFilterType : IfcFlowTreatmentDeviceType
    {
        [ImmediateAttribute()]
        public IfcFilterTypeEnum PredefinedType;
    
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null) p21File.Write("$"); else if (GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null) p21File.Write("$"); else if (OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null) p21File.Write("$"); else if (Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null) p21File.Write("$"); else if (Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ApplicableOccurrence == null) p21File.Write("$"); else if (ApplicableOccurrence.IsDerived) p21File.Write("*"); else ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // HasPropertySets and RepresentationMaps go to their list writers with no null or
            // derived checks here, so their text comes entirely from those writers.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (Tag == null) p21File.Write("$"); else if (Tag.IsDerived) p21File.Write("*"); else Tag.WriteToP21(p21File);
            p21File.Write(",");
            if (ElementType == null) p21File.Write("$"); else if (ElementType.IsDerived) p21File.Write("*"); else ElementType.WriteToP21(p21File);
            p21File.Write(",");
            // PredefinedType is the one attribute this class adds, so it follows ElementType. P21
            // attributes are matched by position, so moving it would misalign every value after
            // the point of the change.
            if (PredefinedType == null) p21File.Write("$"); else if (PredefinedType.IsDerived) p21File.Write("*"); else PredefinedType.WriteToP21(p21File);
            p21File.Write(")");
        }

    }
}
