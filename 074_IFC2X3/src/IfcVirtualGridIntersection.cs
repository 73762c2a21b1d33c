/*
 * Writes a virtual grid intersection as one P21 record: the upper-cased runtime type name, then
 * IntersectingAxes and OffsetDistances inside parentheses. Both lists are written by their own
 * WriteToP21.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcVirtualGridIntersection : EbInstanceModel.P21Instance
    {
        #region Attributes
        #region IntersectingAxes
        /// <summary>
        /// Attribute IntersectingAxes : LIST [2:3] OF IfcGridAxis
        /// </summary>
        [EbInstanceModel.Immediate]
        public List<IfcGridAxis> IntersectingAxes;
        #endregion

        #region OffsetDistances
        /// <summary>
        /// Attribute OffsetDistances : LIST [2:3] OF IfcLengthMeasure
        /// </summary>
        [EbInstanceModel.Immediate]
        public List<IfcLengthMeasure> OffsetDistances;
        #endregion
        #endregion


        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // write the class
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // No $ or * choice is made for either list here. The comma between them keeps the
            // positional order, with axes first and distances second.
            IntersectingAxes.WriteToP21(p21File);
            p21File.Write(",");
            OffsetDistances.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
