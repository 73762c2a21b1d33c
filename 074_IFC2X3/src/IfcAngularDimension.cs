/*
 * Writes an angular dimension as its upper-cased runtime type name followed by the Contents
 * collection in parentheses, the single attribute this serializer emits.
 */
using EbInstanceModel;
using System;
using System.IO;

namespace IFC2X3
{
    public class IfcAngularDimension : IfcDimensionCurveDirectedCallout
    {

        public IfcAngularDimension() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            this.Contents.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
