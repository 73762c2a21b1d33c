/*
 * Serialises a site entity as one STEP Part 21 instance. WriteToP21 writes the upper-cased runtime
 * type name, then every inherited attribute and then the five site fields, comma-separated in a
 * fixed positional order, and finally closes the parenthesis. Each attribute goes through the same
 * three-way choice: '$' when null, '*' when IsDerived, and otherwise either the value itself or a
 * '#' reference to another instance's EIN. The caller owns the StreamWriter and must write
 * whatever comes before and after the instance, since nothing here writes a terminator or a
 * newline.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcSite : IfcSpatialStructureElement
    {
        /// <summary>
        /// The five fields marked ImmediateAttribute are exactly the ones appended after
        /// CompositionType below, in declaration order, so a new field needs a matching write at
        /// the right position.
        /// </summary>
        [ImmediateAttribute]
        public IfcCompoundPlaneAngleMeasure RefLatitude;
        [ImmediateAttribute]
        public IfcCompoundPlaneAngleMeasure RefLongitude;
        [ImmediateAttribute]
        public IfcLengthMeasure RefElevation;
        [ImmediateAttribute]
        public IfcLabel LandTitleNumber;
        [ImmediateAttribute]
        public IfcPostalAddress SiteAddress;
        public IfcSite() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // Part 21 attributes are positional, so these blocks must follow the entity's
            // attribute order with inherited ones first; for example, a site with no GlobalId and
            // an OwnerHistory whose EIN is 5 begins 'IFCSITE($,#5,'.
            if ((GlobalId == null))  p21File.Write("$");
            else if ((GlobalId.IsDerived))  p21File.Write("*");
            else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // Entity-valued attributes are written as '#' plus the EIN of the referenced instance
            // rather than inline, so that instance has to appear in the same file under that
            // number.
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
            if ((RefLatitude == null))
            {
                p21File.Write("$");
            }
            else if ((RefLatitude.IsDerived))
            {
                p21File.Write("*");
            }
            else
                RefLatitude.WriteToP21(p21File);
            p21File.Write(",");
            if ((RefLongitude == null))
            {
                p21File.Write("$");
            }
            else if ((RefLongitude.IsDerived))
            {
                p21File.Write("*");
            }
            else
                RefLongitude.WriteToP21(p21File);
            p21File.Write(",");
            if ((RefElevation == null))  p21File.Write("$");
            else if ((RefElevation.IsDerived))  p21File.Write("*");
            else RefElevation.WriteToP21(p21File);
            p21File.Write(",");
            if ((LandTitleNumber == null))  p21File.Write("$");
            else if ((LandTitleNumber.IsDerived))  p21File.Write("*");
            else LandTitleNumber.WriteToP21(p21File);
            p21File.Write(",");
            if ((SiteAddress == null))  p21File.Write("$");
            else if ((SiteAddress.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+SiteAddress.EIN);
            p21File.Write(")");
        }
    }
}
