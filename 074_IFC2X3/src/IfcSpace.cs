/*
 * Serialises a space as one Part 21 instance: the upper-cased runtime type name, the nine
 * inherited attributes from GlobalId to CompositionType, then InteriorOrExteriorSpace and
 * ElevationWithFlooring, all comma-separated in that fixed order. Each value becomes '$' when
 * null, '*' when IsDerived, '#' plus the EIN for a reference to another instance, and the value's
 * own WriteToP21 output otherwise.
 */
using EbInstanceModel;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3
{
    public class IfcSpace : IfcSpatialStructureElement
    {
        [ImmediateAttribute]
        public IfcInternalOrExternalEnum InteriorOrExteriorSpace;
        [ImmediateAttribute]
        public IfcLengthMeasure ElevationWithFlooring;
        /// <summary>
        /// WriteToP21 never writes the two lists marked InverseAttribute, so filling or clearing
        /// them changes nothing in the output; only the ImmediateAttribute fields add positions.
        /// </summary>
        [InverseAttribute]
        public List<IfcRelCoversSpaces> HasCoverings;
        [InverseAttribute]
        public List<IfcRelSpaceBoundary> BoundedBy;
        public IfcSpace() : base() { }
        /// <summary>
        /// Writes every attribute itself instead of calling a base writer, so an attribute added to
        /// an ancestor class also has to be added to this sequence at the matching position.
        /// </summary>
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
            if ((ObjectType == null))  p21File.Write("$");
            else if ((ObjectType.IsDerived))  p21File.Write("*");
            else ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            if ((ObjectPlacement == null))  p21File.Write("$");
            else if ((ObjectPlacement.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+ObjectPlacement.EIN);
            p21File.Write(",");
            if ((Representation == null))  p21File.Write("$");
            else if ((Representation.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+Representation.EIN);
            p21File.Write(",");
            if ((LongName == null))  p21File.Write("$");
            else if ((LongName.IsDerived))  p21File.Write("*");
            else LongName.WriteToP21(p21File);
            p21File.Write(",");
            if ((CompositionType == null))  p21File.Write("$");
            else if ((CompositionType.IsDerived))  p21File.Write("*");
            else CompositionType.WriteToP21(p21File);
            p21File.Write(",");
            // InteriorOrExteriorSpace is checked against null like the others, so an unset value
            // writes '$' rather than any enum literal.
            if ((InteriorOrExteriorSpace == null))  p21File.Write("$");
            else if ((InteriorOrExteriorSpace.IsDerived))  p21File.Write("*");
            else InteriorOrExteriorSpace.WriteToP21(p21File);
            p21File.Write(",");
            if ((ElevationWithFlooring == null))  p21File.Write("$");
            else if ((ElevationWithFlooring.IsDerived))  p21File.Write("*");
            else ElevationWithFlooring.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
