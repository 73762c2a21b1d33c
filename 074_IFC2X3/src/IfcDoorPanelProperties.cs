/*
 * Carries the panel attributes of a door property set and serializes the entity as one STEP Part
 * 21 instance record. WriteToP21 writes the upper-cased runtime type name and an opening
 * parenthesis. It then writes nine attributes in fixed positional order, separated by commas: the
 * four inherited ones (GlobalId, OwnerHistory, Name, Description) come before the five declared
 * here. Each attribute becomes "$" when null, "*" when its IsDerived flag is set, and otherwise
 * its own text, or "#" plus EIN for entity references. No terminator or line break is written, so
 * the caller ends the record.
 */
#pragma warning disable 1591
using System.IO;

namespace IFC2X3
{
    public class IfcDoorPanelProperties : IfcPropertySetDefinition
    {
        [EbInstanceModel.ImmediateAttribute]
        public IfcPositiveLengthMeasure PanelDepth;
        [EbInstanceModel.ImmediateAttribute]
        public IfcDoorPanelOperationEnum PanelOperation;
        [EbInstanceModel.ImmediateAttribute]
        public IfcNormalisedRatioMeasure PanelWidth;
        [EbInstanceModel.ImmediateAttribute]
        public IfcDoorPanelPositionEnum PanelPosition;
        /// <summary>
        /// Entity reference rather than a value type, so it is written as a "#" reference built
        /// from its EIN, not as inline text.
        /// </summary>
        [EbInstanceModel.ImmediateAttribute]
        public IfcShapeAspect ShapeAspectStyle;
        public IfcDoorPanelProperties() { }

        /// <summary>
        /// The order of writes is the attribute order a reader expects, so moving a block or
        /// dropping a comma shifts every later attribute into the wrong position. Example: with
        /// GlobalId set, OwnerHistory at EIN 5 and everything else null, the output is
        /// IFCDOORPANELPROPERTIES(g,#5,$,$,$,$,$,$,$), where g is the GlobalId text.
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
            //P21Attribute, this is PanelDepth
            if (PanelDepth == null) { p21File.Write("$"); }
            else if (PanelDepth.IsDerived) { p21File.Write("*"); }
            else PanelDepth.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is PanelOperation
            if (PanelOperation == null) { p21File.Write("$"); }
            else if (PanelOperation.IsDerived) { p21File.Write("*"); }
            else PanelOperation.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is PanelWidth
            if (PanelWidth == null) { p21File.Write("$"); }
            else if (PanelWidth.IsDerived) { p21File.Write("*"); }
            else PanelWidth.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is PanelPosition
            if (PanelPosition == null) { p21File.Write("$"); }
            else if (PanelPosition.IsDerived) { p21File.Write("*"); }
            else PanelPosition.WriteToP21(p21File);
            p21File.Write(",");
            //P21Attribute, this is ShapeAspectStyle
            if (ShapeAspectStyle == null) { p21File.Write("$"); }
            else if (ShapeAspectStyle.IsDerived) { p21File.Write("*"); }
            else { p21File.Write("#" + ShapeAspectStyle.EIN); }
            p21File.Write(")");
        }
    } // End class IfcDoorPanelProperties
} // End namespace IFC2X3
#pragma warning restore 1591
