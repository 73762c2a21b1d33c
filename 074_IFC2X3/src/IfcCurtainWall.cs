/*
 * Serializes a curtain wall to Part 21 instance text: the uppercased runtime type name and eight
 * comma-separated inherited attribute values in parentheses. The class adds no fields.
 */
using System.IO;
using System;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// A curtain wall is an external vertical (or near vertical) enclosure attached to a structure, providing a barrier against the environment.
    /// </summary>
    public class IfcCurtainWall : IfcBuildingElement
    {

        /// <summary>
        /// Simple values such as GlobalId, Name, Description, ObjectType and Tag write themselves.
        /// OwnerHistory, ObjectPlacement and Representation are written as # plus the referenced
        /// instance's EIN.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // A null value becomes $ and a value flagged IsDerived becomes *, checked in that
            // order.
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
            // Nothing follows the closing parenthesis, so any terminator is the caller's to write.
            p21File.Write(")");
        }
    }
}
