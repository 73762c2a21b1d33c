/*
 * Writes a directed dimension callout as its upper-cased runtime type name, with the Contents
 * collection, unchecked for null, as the only parenthesized attribute.
 */
using EbInstanceModel;
using System;
using System.IO;

namespace IFC2X3
{
    public class IfcDimensionCurveDirectedCallout : IfcDraughtingCallout
    {

        public IfcDimensionCurveDirectedCallout() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            this.Contents.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
