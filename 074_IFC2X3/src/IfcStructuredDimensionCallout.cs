/*
 * Serializes the callout as a one-attribute Part 21 record: the upper-cased runtime type name,
 * then the Contents collection inside parentheses. Contents is written by its own WriteToP21, with
 * no "$" or "*" handling in this method.
 */
#pragma warning disable 1591
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcStructuredDimensionCallout : IfcDraughtingCallout
    {
        public IfcStructuredDimensionCallout() { }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //GeomItem 1 - Contents
            Contents.WriteToP21(p21File);
            p21File.Write(")");
        }
    } // End class IfcStructuredDimensionCallout
} // End namespace IFC2X3
#pragma warning restore 1591
