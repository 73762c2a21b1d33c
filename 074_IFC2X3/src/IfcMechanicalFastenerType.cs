/*
 * Writes a mechanical fastener type as a P21 instance of the nine type-level attributes, from
 * GlobalId through ElementType. Nothing follows ElementType, because the class declares no fields
 * of its own. Scalars become "$" when null or "*" when derived, and OwnerHistory is written as "#"
 * plus its EIN.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcMechanicalFastenerType : IfcFastenerType
    {
    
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
            // Both lists are written by their own writers, without the null and derived checks
            // used for the scalar attributes.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (Tag == null) p21File.Write("$"); else if (Tag.IsDerived) p21File.Write("*"); else Tag.WriteToP21(p21File);
            p21File.Write(",");
            if (ElementType == null) p21File.Write("$"); else if (ElementType.IsDerived) p21File.Write("*"); else ElementType.WriteToP21(p21File);
            // The list closes after ElementType with no trailing comma, so the instance carries
            // exactly nine values.
            p21File.Write(")");
        }

    }
}
