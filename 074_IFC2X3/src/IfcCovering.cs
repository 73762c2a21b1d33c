/*
 * Serializes a covering to Part 21 instance text: the uppercased type name and nine
 * comma-separated values in parentheses. The values are the eight inherited building element
 * attributes and then PredefinedType. The two list fields are marked as inverse attributes and
 * this writer leaves them out, so filling them does not change the output.
 */
using System.Collections.Generic;
using System.IO;
using System;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Holds one optional type value that is serialized and two inverse relationship lists that the
    /// writer skips.
    /// </summary>
    public class IfcCovering : IfcBuildingElement
    {
        #region Exposed data
        /// <summary>
        /// Optional parameter: IfcCoveringTypeEnum
        /// </summary>
        [ImmediateAttribute]
        public IfcCoveringTypeEnum PredefinedType;

        /// <summary>
        /// OPTIONAL Set of IfcRelCoversSpaces
        /// </summary>
        [InverseAttribute]
        public List<IfcRelCoversSpaces> CoversSpaces;

        /// <summary>
        /// OPTIONAL Set of IfcRelCoversBldgElements
        /// </summary>
        [InverseAttribute]
        public List<IfcRelCoversBldgElements> Covers;

        #endregion

        /// <summary>
        /// In every value the null check comes before the IsDerived check, so a null value is
        /// always written as $ and never as *.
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
            if (Tag == null) p21File.Write("$"); else if (Tag.IsDerived) p21File.Write("*"); else Tag.WriteToP21(p21File);
            p21File.Write(",");
            // PredefinedType is the ninth and last value. It writes itself inline rather than as a
            // # reference.
            if (PredefinedType == null) p21File.Write("$"); else if (PredefinedType.IsDerived) p21File.Write("*"); else PredefinedType.WriteToP21(p21File);
            p21File.Write(")");
        }

    }
}
