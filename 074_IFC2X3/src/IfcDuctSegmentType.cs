/*
 * Carries the predefined kind of a duct segment type and serializes it as one Part 21 instance
 * record. WriteToP21 writes the upper-cased runtime type name, then ten comma-separated attributes
 * in positional order: eight inherited ones, ElementType, then PredefinedType last. Single-valued
 * attributes write "$" when null, "*" when IsDerived is set and otherwise their own text, with
 * OwnerHistory as a "#" reference. HasPropertySets and RepresentationMaps are written by their own
 * WriteToP21 without those checks.
 */
#pragma warning disable 1591
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcDuctSegmentType : IfcFlowSegmentType
    {
        [EbInstanceModel.ImmediateAttribute]
        public IfcDuctSegmentTypeEnum PredefinedType;
        public IfcDuctSegmentType() { }

        /// <summary>
        /// Nothing here calls a base WriteToP21, so this copy writes the inherited attributes
        /// itself. A change to their order in a parent class does not reach this output.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //P21Attribute, this is GlobalId
            if (GlobalId == null) { p21File.Write("$"); }
            else if (GlobalId.IsDerived) { p21File.Write("*"); }
            else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is OwnerHistory
            if (OwnerHistory == null) { p21File.Write("$"); }
            else if (OwnerHistory.IsDerived) { p21File.Write("*"); }
            else { p21File.Write("#" + OwnerHistory.EIN); }
            p21File.Write(",");
            //P21Attribute, this is Name
            if (Name == null) { p21File.Write("$"); }
            else if (Name.IsDerived) { p21File.Write("*"); }
            else Name.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is Description
            if (Description == null) { p21File.Write("$"); }
            else if (Description.IsDerived) { p21File.Write("*"); }
            else Description.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is ApplicableOccurrence
            if (ApplicableOccurrence == null) { p21File.Write("$"); }
            else if (ApplicableOccurrence.IsDerived) { p21File.Write("*"); }
            else ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            //GeomItem 5 - HasPropertySets
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            //GeomItem - Item 6 - RepresentationMaps
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is Tag
            if (Tag == null) { p21File.Write("$"); }
            else if (Tag.IsDerived) { p21File.Write("*"); }
            else Tag.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is ElementType
            if (ElementType == null) { p21File.Write("$"); }
            else if (ElementType.IsDerived) { p21File.Write("*"); }
            else ElementType.WriteToP21(p21File);
            // PredefinedType is the only attribute this class adds, and it must stay last. With
            // OwnerHistory at EIN 3 and the rest null, the output is
            // IFCDUCTSEGMENTTYPE($,#3,$,$,$,L1,L2,$,$,$), where L1 and L2 are the list texts.
            p21File.Write(",");
            //P21Attribute, this is PredefinedType
            if (PredefinedType == null) { p21File.Write("$"); }
            else if (PredefinedType.IsDerived) { p21File.Write("*"); }
            else PredefinedType.WriteToP21(p21File);
            p21File.Write(")");
        }
    } // End class IfcDuctSegmentType
} // End namespace IFC2X3
#pragma warning restore 1591
