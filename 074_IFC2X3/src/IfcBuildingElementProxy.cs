/*
 * Serializes a building element proxy to Part 21 instance text: the uppercased type name and nine
 * comma-separated values in parentheses. The values are the eight inherited building element
 * attributes followed by the CompositionType declared here.
 */
using System.IO;
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcBuildingElementProxy : IfcBuildingElement
    {
        #region Exposed data
        /// <summary>
        /// Optional parameter: IfcElementCompositionEnum
        /// </summary>
        [ImmediateAttribute]
        public IfcElementCompositionEnum CompositionType;

        #endregion

        /// <summary>
        /// Values are positional, so the order of the writes has to match the attribute order a
        /// reader expects. Inserting or moving one value shifts every later value. Nothing is
        /// written after the closing parenthesis.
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
            // Representation, like OwnerHistory and ObjectPlacement, is written as # followed by
            // the referenced instance's EIN.
            if (Representation == null) p21File.Write("$"); else if (Representation.IsDerived) p21File.Write("*"); else p21File.Write("#" + Representation.EIN.ToString());
            p21File.Write(",");
            if (Tag == null) p21File.Write("$"); else if (Tag.IsDerived) p21File.Write("*"); else Tag.WriteToP21(p21File);
            p21File.Write(",");
            // CompositionType writes itself inline. If it is null, the last value is $, which
            // gives a trailing ,$ before the parenthesis.
            if (CompositionType == null) p21File.Write("$"); else if (CompositionType.IsDerived) p21File.Write("*"); else CompositionType.WriteToP21(p21File);
            p21File.Write(")");
        }

    }
}
