/*
 * Serializes a spatial structure element to Part 21 instance text: the uppercased runtime type
 * name and nine comma-separated values in parentheses. The values are the seven product attributes
 * followed by LongName and CompositionType. The three list fields are inverse attributes and are
 * left out. IfcBuilding overrides this writer without calling it and repeats the same nine values
 * before its own three, so any change to the order or contents here has to be repeated there.
 */
using System.Collections.Generic;
using System.IO;
using System;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Adds two optional values that are serialized and three inverse relationship lists that are
    /// not.
    /// </summary>
    public class IfcSpatialStructureElement : IfcProduct
    {
        #region Exposed data
        /// <summary>
        /// Optional parameter: IfcLabel
        /// </summary>
        [ImmediateAttribute]
        public IfcLabel LongName;

        /// <summary>
        /// Optional parameter: IfcElementCompositionEnum
        /// </summary>
        [ImmediateAttribute]
        public IfcElementCompositionEnum CompositionType;

        /// <summary>
        /// OPTIONAL Set of IfcRelReferencedInSpatialStructure
        /// </summary>
        [InverseAttribute]
        public List<IfcRelReferencedInSpatialStructure> ReferencesElements;

        /// <summary>
        /// OPTIONAL Set of IfcRelServicesBuildings
        /// </summary>
        [InverseAttribute]
        public List<IfcRelServicesBuildings> ServicedBySystems;

        /// <summary>
        /// OPTIONAL Set of IfcRelContainedInSpatialStructure
        /// </summary>
        [InverseAttribute]
        public List<IfcRelContainedInSpatialStructure> ContainsElements;

        #endregion

        /// <summary>
        /// Every value is positional, and a null value still writes $ so later values keep their
        /// places. For example, with only Name set, the output starts
        /// IFCSPATIALSTRUCTUREELEMENT($,$, followed by the text the name writes for itself.
        /// </summary>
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
            if (ObjectType == null) p21File.Write("$"); else if (ObjectType.IsDerived) p21File.Write("*"); else ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            if (ObjectPlacement == null) p21File.Write("$"); else if (ObjectPlacement.IsDerived) p21File.Write("*"); else p21File.Write("#" + ObjectPlacement.EIN.ToString());
            p21File.Write(",");
            if (Representation == null) p21File.Write("$"); else if (Representation.IsDerived) p21File.Write("*"); else p21File.Write("#" + Representation.EIN.ToString());
            p21File.Write(",");
            if (LongName == null) p21File.Write("$"); else if (LongName.IsDerived) p21File.Write("*"); else LongName.WriteToP21(p21File);
            p21File.Write(",");
            // CompositionType is the last value written here, so a subclass that adds values has
            // to write them after it.
            if (CompositionType == null) p21File.Write("$"); else if (CompositionType.IsDerived) p21File.Write("*"); else CompositionType.WriteToP21(p21File);
            p21File.Write(")");
        }

    }
}
