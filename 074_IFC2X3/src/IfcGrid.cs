/*
 * Serializes a grid product as a Part 21 record with ten positional values: the seven inherited
 * product attributes, then the U, V and W axis lists. Scalar attributes are written as $ when null
 * and * when derived. Entity references become #EIN, and each list is handed to the WriteToP21
 * extension for collections. ContainedInStructure is marked inverse and is not written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcGrid : IfcProduct
    {
        [ImmediateAttribute]
        public List<IfcGridAxis> UAxes;

        [ImmediateAttribute]
        public List<IfcGridAxis> VAxes;

        [ImmediateAttribute]
        public List<IfcGridAxis> WAxes;

        /// <summary>
        /// Marked inverse, so WriteToP21 leaves it out; only immediate attributes take record
        /// positions.
        /// </summary>
        [InverseAttribute]
        public List<IfcRelContainedInSpatialStructure> ContainedInStructure;

        public IfcGrid()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null)
                p21File.Write("$");
            else if (GlobalId.IsDerived)
                p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);

            p21File.Write(",");
            if (OwnerHistory == null)
                p21File.Write("$");
            else if (OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN);

            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);

            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else if (Description.IsDerived)
                p21File.Write("*");
            else
                Description.WriteToP21(p21File);

            p21File.Write(",");
            if (ObjectType == null)
                p21File.Write("$");
            else if (ObjectType.IsDerived)
                p21File.Write("*");
            else
                ObjectType.WriteToP21(p21File);

            p21File.Write(",");
            // ObjectPlacement and Representation are entity references, so a set value is written
            // as # plus its EIN rather than inline.
            if (ObjectPlacement == null)
                p21File.Write("$");
            else if (ObjectPlacement.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + ObjectPlacement.EIN);

            p21File.Write(",");
            if (Representation == null)
                p21File.Write("$");
            else if (Representation.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + Representation.EIN);

            p21File.Write(",");
            // Unlike the scalar attributes, the three axis lists get no $ or * check here. Their
            // text comes entirely from the list's WriteToP21 extension, and the order U, V, W
            // fixes their positions.
            UAxes.WriteToP21(p21File);
            p21File.Write(",");
            VAxes.WriteToP21(p21File);
            p21File.Write(",");
            WAxes.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
