/*
 * Writes a vertex point as a P21 record whose single parameter refers to its geometry point by
 * number instead of embedding the point.
 */
using System;

namespace IFC2X3
{
    public class IfcVertexPoint : IfcVertex
    {
        #region Attributes
        #region VertexGeometry
        /// <summary>
        /// Attribute VertexGeometry : IfcPoint
        /// </summary>
        [EbInstanceModel.Immediate]
        public IfcPoint VertexGeometry;
        #endregion
        #endregion


        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // write the class
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // A missing point becomes $ and a derived one becomes *. Otherwise the parameter is #
            // plus the point's EIN, so EIN 42 gives IFCVERTEXPOINT(#42).
            if(VertexGeometry == null)
                p21File.Write("$");
            else if(VertexGeometry.IsDerived == true)
                p21File.Write("*");
            else
                p21File.Write("#" + VertexGeometry.EIN.ToString());
            p21File.Write(")");
        }
    }
}
