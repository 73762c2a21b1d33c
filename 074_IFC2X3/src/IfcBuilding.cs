/*
 * Serializes a building entity to STEP Part 21 instance text: the uppercased runtime type name,
 * then twelve comma-separated attribute values in parentheses. The override does not call the base
 * writer. It repeats the nine values the IfcSpatialStructureElement writer emits, in the same
 * order, and then appends the two elevations and the address declared here.
 */
using System.IO;
using System;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Adds two optional elevation measures and an optional address reference to the spatial
    /// structure element attributes.
    /// </summary>
    public class IfcBuilding : IfcSpatialStructureElement
    {
        #region Exposed data
        /// <summary>
        /// Optional parameter: IfcLengthMeasure
        /// </summary>
        [ImmediateAttribute]
        public IfcLengthMeasure ElevationOfRefHeight;

        /// <summary>
        /// Optional parameter: IfcLengthMeasure
        /// </summary>
        [ImmediateAttribute]
        public IfcLengthMeasure ElevationOfTerrain;

        /// <summary>
        /// Optional parameter: IfcPostalAddress
        /// </summary>
        [ImmediateAttribute]
        public IfcPostalAddress BuildingAddress;

        #endregion

        /// <summary>
        /// Writes nothing before the type name and nothing after the closing parenthesis, so the
        /// caller supplies any instance id and terminator. For example, with only OwnerHistory set
        /// to an instance whose EIN is 5, the output is IFCBUILDING($,#5,$,$,$,$,$,$,$,$,$,$).
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // Every value follows the same rule: null becomes $, a value flagged IsDerived becomes
            // *, and otherwise the value writes itself.
            if (GlobalId == null) p21File.Write("$"); else if (GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // An entity reference is written as # plus the referenced instance's EIN rather than
            // inline, so it points at the instance written under that number.
            if (OwnerHistory == null) p21File.Write("$"); else if (OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null) p21File.Write("$"); else if (Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null) p21File.Write("$"); else if (Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ObjectType == null) p21File.Write("$"); else if (ObjectType.IsDerived) p21File.Write("*"); else ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            if (ObjectPlacement == null) p21File.Write("$"); else if (ObjectPlacement.IsDerived) p21File.Write("*"); else p21File.Write("#" + ObjectPlacement.EIN.ToString());
            p21File.Write(",");
            if (Representation == null) p21File.Write("$"); else if (Representation.IsDerived) p21File.Write("*"); else p21File.Write("#" + Representation.EIN.ToString());
            p21File.Write(",");
            if (LongName == null) p21File.Write("$"); else if (LongName.IsDerived) p21File.Write("*"); else LongName.WriteToP21(p21File);
            p21File.Write(",");
            if (CompositionType == null) p21File.Write("$"); else if (CompositionType.IsDerived) p21File.Write("*"); else CompositionType.WriteToP21(p21File);
            p21File.Write(",");
            if (ElevationOfRefHeight == null) p21File.Write("$"); else if (ElevationOfRefHeight.IsDerived) p21File.Write("*"); else ElevationOfRefHeight.WriteToP21(p21File);
            p21File.Write(",");
            if (ElevationOfTerrain == null) p21File.Write("$"); else if (ElevationOfTerrain.IsDerived) p21File.Write("*"); else ElevationOfTerrain.WriteToP21(p21File);
            p21File.Write(",");
            // BuildingAddress is a reference and is written as #EIN, whereas the two elevations
            // above write themselves inline.
            if (BuildingAddress == null) p21File.Write("$"); else if (BuildingAddress.IsDerived) p21File.Write("*"); else p21File.Write("#" + BuildingAddress.EIN.ToString());
            p21File.Write(")");
        }

    }
}
