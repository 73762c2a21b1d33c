/*
 * Serialises a space type as one Part 21 instance: the upper-cased runtime type name, the
 * inherited type attributes from GlobalId to ElementType, then PredefinedType, comma-separated in
 * that order. Null is written as '$', derived as '*', and present values or '#' references are
 * written in place.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcSpaceType : IfcSpatialStructureElementType
    {
        [ImmediateAttribute]
        public IfcSpaceTypeEnum PredefinedType;
        public IfcSpaceType() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if ((GlobalId == null))  p21File.Write("$");
            else if ((GlobalId.IsDerived))  p21File.Write("*");
            else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if ((OwnerHistory == null))  p21File.Write("$");
            else if ((OwnerHistory.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+OwnerHistory.EIN);
            p21File.Write(",");
            if ((Name == null))  p21File.Write("$");
            else if ((Name.IsDerived))  p21File.Write("*");
            else Name.WriteToP21(p21File);
            p21File.Write(",");
            if ((Description == null))  p21File.Write("$");
            else if ((Description.IsDerived))  p21File.Write("*");
            else Description.WriteToP21(p21File);
            p21File.Write(",");
            if ((ApplicableOccurrence == null))  p21File.Write("$");
            else if ((ApplicableOccurrence.IsDerived))  p21File.Write("*");
            else ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // HasPropertySets and RepresentationMaps are dereferenced with no null or IsDerived
            // check, so both must be non-null before this runs; otherwise a NullReferenceException
            // is thrown after a partial instance is already in the output.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if ((Tag == null))  p21File.Write("$");
            else if ((Tag.IsDerived))  p21File.Write("*");
            else Tag.WriteToP21(p21File);
            p21File.Write(",");
            if ((ElementType == null))  p21File.Write("$");
            else if ((ElementType.IsDerived))  p21File.Write("*");
            else ElementType.WriteToP21(p21File);
            p21File.Write(",");
            // PredefinedType is the last position, so an unset one writes '$' just before the
            // closing parenthesis, giving '...,$)'.
            if ((PredefinedType == null))  p21File.Write("$");
            else if ((PredefinedType.IsDerived))  p21File.Write("*");
            else PredefinedType.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
