/*
 * Adds representation maps and a tag to a type object and serializes the entity as one Part 21
 * instance record. WriteToP21 writes the upper-cased runtime type name, then eight comma-separated
 * attributes in positional order, ending with RepresentationMaps and Tag. Single-valued attributes
 * write "$" when null, "*" when IsDerived is set and otherwise their own text, with OwnerHistory
 * as a "#" reference. The two lists go straight to their own WriteToP21.
 */
#pragma warning disable 1591
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcTypeProduct : IfcTypeObject
    {
        /// <summary>
        /// A list of map objects that WriteToP21 writes whole, as the seventh field of the record.
        /// </summary>
        [EbInstanceModel.ImmediateAttribute]
        public List<IfcRepresentationMap> RepresentationMaps;
        [EbInstanceModel.ImmediateAttribute]
        public IfcLabel Tag;
        public IfcTypeProduct() { }

        /// <summary>
        /// IfcDoorStyle overrides this method and repeats these eight blocks before its own fields,
        /// so reordering them here means reordering that copy too. With everything null but the
        /// lists, the output is IFCTYPEPRODUCT($,$,$,$,$,L1,L2,$).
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
            p21File.Write(")");
        }
    } // End class IfcTypeProduct
} // End namespace IFC2X3
#pragma warning restore 1591
