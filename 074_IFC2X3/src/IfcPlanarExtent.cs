/*
 * Serializes a planar extent as a two-value Part 21 record holding its X and Y sizes. Each size is
 * written inline as a length measure, or as $ when null and * when derived.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcPlanarExtent : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute]
        public IfcLengthMeasure SizeInX;

        [ImmediateAttribute]
        public IfcLengthMeasure SizeInY;

        public IfcPlanarExtent()
        {
        }

        /// <summary>
        /// X is written before Y; swapping the two blocks would exchange the two sizes in the
        /// record.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (SizeInX == null)
                p21File.Write("$");
            else if (SizeInX.IsDerived)
                p21File.Write("*");
            else
                SizeInX.WriteToP21(p21File);

            p21File.Write(",");
            if (SizeInY == null)
                p21File.Write("$");
            else if (SizeInY.IsDerived)
                p21File.Write("*");
            else
                SizeInY.WriteToP21(p21File);

            p21File.Write(")");
        }
    }
}
