/*
 * Serializes one grid axis as a three-value Part 21 record. Its tag and sense are written inline
 * and its curve as a #EIN reference, each replaced by $ when null or * when derived. The four
 * inverse lists linking the axis to grids and intersections are not written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcGridAxis : P21Instance
    {
        [ImmediateAttribute]
        public IfcLabel AxisTag;

        [ImmediateAttribute]
        public IfcCurve AxisCurve;

        [ImmediateAttribute]
        public IfcBoolean SameSense;

        /// <summary>
        /// PartOfW, PartOfV and PartOfU are inverse and carry no record position.
        /// </summary>
        [InverseAttribute]
        public List<IfcGrid> PartOfW;

        [InverseAttribute]
        public List<IfcGrid> PartOfV;

        [InverseAttribute]
        public List<IfcGrid> PartOfU;

        [InverseAttribute]
        public List<IfcVirtualGridIntersection> HasIntersections;

        public IfcGridAxis()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (AxisTag == null)
                p21File.Write("$");
            else if (AxisTag.IsDerived)
                p21File.Write("*");
            else
                AxisTag.WriteToP21(p21File);

            p21File.Write(",");
            // AxisCurve is an entity, so a curve numbered 7 is written as #7.
            if (AxisCurve == null)
                p21File.Write("$");
            else if (AxisCurve.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + AxisCurve.EIN);

            p21File.Write(",");
            if (SameSense == null)
                p21File.Write("$");
            else if (SameSense.IsDerived)
                p21File.Write("*");
            else
                SameSense.WriteToP21(p21File);

            p21File.Write(")");
        }
    }
}
