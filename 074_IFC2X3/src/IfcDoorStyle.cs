/*
 * Carries the operation and construction settings of a door style type and serializes it as one
 * Part 21 instance record. WriteToP21 writes the upper-cased runtime type name, then twelve
 * comma-separated attributes in positional order. The eight it shares with IfcTypeProduct come
 * first, followed by OperationType, ConstructionType, ParameterTakesPrecedence and Sizeable.
 * Single-valued attributes write "$" when null, "*" when IsDerived is set and otherwise their own
 * text, with OwnerHistory as a "#" reference. The two lists are passed straight to their own
 * WriteToP21.
 */
#pragma warning disable 1591
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcDoorStyle : IfcTypeProduct
    {
        [EbInstanceModel.ImmediateAttribute]
        public IfcDoorStyleOperationEnum OperationType;
        [EbInstanceModel.ImmediateAttribute]
        public IfcDoorStyleConstructionEnum ConstructionType;
        /// <summary>
        /// This field and Sizeable are BOOLEAN objects rather than bool, so each can be left null
        /// and then writes "$" instead of a value.
        /// </summary>
        [EbInstanceModel.ImmediateAttribute]
        public EbInstanceModel.BOOLEAN ParameterTakesPrecedence;
        [EbInstanceModel.ImmediateAttribute]
        public EbInstanceModel.BOOLEAN Sizeable;
        public IfcDoorStyle() { }

        /// <summary>
        /// Repeats the eight blocks of IfcTypeProduct.WriteToP21 and appends four more, without
        /// calling the base method. If the order there changes, this copy must change with it.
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
            // The existing item numbers count from zero, so HasPropertySets is the sixth field and
            // RepresentationMaps the seventh. Neither goes through the "$" or "*" checks.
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
            //P21Attribute, this is OperationType
            if (OperationType == null) { p21File.Write("$"); }
            else if (OperationType.IsDerived) { p21File.Write("*"); }
            else OperationType.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is ConstructionType
            if (ConstructionType == null) { p21File.Write("$"); }
            else if (ConstructionType.IsDerived) { p21File.Write("*"); }
            else ConstructionType.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is ParameterTakesPrecedence
            if (ParameterTakesPrecedence == null) { p21File.Write("$"); }
            else if (ParameterTakesPrecedence.IsDerived) { p21File.Write("*"); }
            else ParameterTakesPrecedence.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is Sizeable
            if (Sizeable == null) { p21File.Write("$"); }
            else if (Sizeable.IsDerived) { p21File.Write("*"); }
            else Sizeable.WriteToP21(p21File);
            // Closes the record. With everything null except the two lists, the text reads
            // IFCDOORSTYLE($,$,$,$,$,L1,L2,$,$,$,$,$), where L1 and L2 are the list texts.
            p21File.Write(")");
        }
    } // End class IfcDoorStyle
} // End namespace IFC2X3
#pragma warning restore 1591
