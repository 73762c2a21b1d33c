/*
 * Writes a vertex-based texture map as one P21 record: the upper-cased runtime type name, then
 * TextureVertices and TexturePoints. Each list is written by its own WriteToP21, with a comma
 * between them inside one pair of parentheses.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcVertexBasedTextureMap : EbInstanceModel.P21Instance
    {
        #region Attributes
        #region TextureVertices
        /// <summary>
        /// Attribute TextureVertices : LIST [3:3] OF IfcTextureVertex
        /// </summary>
        [EbInstanceModel.Immediate]
        public List<IfcTextureVertex> TextureVertices;
        #endregion

        #region TexturePoints
        /// <summary>
        /// Attribute TexturePoints : LIST [1:?] OF IfcCartesianPoint
        /// </summary>
        [EbInstanceModel.Immediate]
        public List<IfcCartesianPoint> TexturePoints;
        #endregion
        #endregion


        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // write the class
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            TextureVertices.WriteToP21(p21File);
            // Parameters are positional, so the two lists must stay in this order for a reader to
            // tell vertices from points.
            p21File.Write(",");
            TexturePoints.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
