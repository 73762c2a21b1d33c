/*
 * Serializes a placement that has no immediate attributes, so its record is the upper-cased
 * runtime type name followed by empty parentheses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcObjectPlacement : P21Instance
    {
        /// <summary>
        /// Both lists here are inverse and are never written.
        /// </summary>
        [InverseAttribute]
        public List<IfcProduct> PlacesObject;

        [InverseAttribute]
        public List<IfcLocalPlacement> ReferencedByPlacements;

        public IfcObjectPlacement()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            p21File.Write(")");
        }
    }
}
