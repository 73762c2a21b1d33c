/*
 * Writes a representation item with no immediate attributes: only the upper-cased runtime type
 * name and empty parentheses, such as IFCREPRESENTATIONITEM() for an instance of this class
 * itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRepresentationItem : P21Instance
    {
        [InverseAttribute]
        public List<IfcPresentationLayerAssignment> LayerAssignments;

        [InverseAttribute]
        public List<IfcStyledItem> StyledByItem;

        public IfcRepresentationItem()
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
