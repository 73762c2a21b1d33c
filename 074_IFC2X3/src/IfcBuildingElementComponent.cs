/*
 * Serializes a building element component to Part 21 instance text: the uppercased runtime type
 * name, then eight comma-separated attribute values in parentheses. All eight values are inherited
 * from its base types. The class declares no fields of its own, so its output has the same shape
 * as other building elements that add none.
 */
using System.IO;
using System;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// This entity is used to represent building components that are used as part of an overall building element. The component can also have a representation that defines the shape.
    /// </summary>
    public class IfcBuildingElementComponent : IfcBuildingElement
    {
        /// <summary>
        /// The name comes from GetType, so a subclass that does not override this method is written
        /// under its own name, but with these eight values.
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
            // Tag is the last value. A null Tag is written as $ and a derived one as *.
            if (Tag == null) p21File.Write("$"); else if (Tag.IsDerived) p21File.Write("*"); else Tag.WriteToP21(p21File);
            p21File.Write(")");
        }

    }
}
