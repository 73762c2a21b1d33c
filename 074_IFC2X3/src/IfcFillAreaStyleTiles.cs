/*
 * Writes a tile fill style as a P21 instance of three attributes. TilingPattern is written as an
 * EIN reference, Tiles as a list, and TilingScale as a measure. Null values become "$" and derived
 * values become "*", except for the list.
 */
using System.IO;
using EbInstanceModel;
using System.Collections.Generic;

namespace IFC2X3
{
    public class IfcFillAreaStyleTiles : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute()]
        public IfcOneDirectionRepeatFactor TilingPattern;
        [ImmediateAttribute()]
        public List<IfcFillAreaStyleTileShapeSelect> Tiles;
        [ImmediateAttribute()]
        public IfcPositiveRatioMeasure TilingScale;
    
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (TilingPattern == null) p21File.Write("$"); else if (TilingPattern.IsDerived) p21File.Write("*"); else p21File.Write("#" + TilingPattern.EIN.ToString());
            p21File.Write(",");
            // The list is passed to its own writer without the "$" and "*" handling that the
            // attributes on either side of it get.
            Tiles.WriteToP21(p21File);
            p21File.Write(",");
            if (TilingScale == null) p21File.Write("$"); else if (TilingScale.IsDerived) p21File.Write("*"); else TilingScale.WriteToP21(p21File);
            p21File.Write(")");
        }

    }
}
