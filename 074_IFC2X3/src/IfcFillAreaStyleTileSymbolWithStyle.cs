/*
 * Writes a tile symbol as a one-attribute P21 instance. For example, a Symbol with EIN 12 gives
 * "IFCFILLAREASTYLETILESYMBOLWITHSTYLE(#12)", and a null Symbol gives the same name followed by
 * "($)".
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcFillAreaStyleTileSymbolWithStyle : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute()]
        public IfcAnnotationSymbolOccurrence Symbol;
    
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (Symbol == null) p21File.Write("$"); else if (Symbol.IsDerived) p21File.Write("*"); else p21File.Write("#" + Symbol.EIN.ToString());
            p21File.Write(")");
        }

    }
}
