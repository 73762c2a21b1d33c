/*
 * Serializes a grid placement as a two-value Part 21 record. Both values are references to virtual
 * grid intersections, written as #EIN, or as $ when unset and * when derived.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcGridPlacement : IfcObjectPlacement
    {
        [ImmediateAttribute]
        public IfcVirtualGridIntersection PlacementLocation;

        [ImmediateAttribute]
        public IfcVirtualGridIntersection PlacementRefDirection;

        public IfcGridPlacement()
        {
        }

        /// <summary>
        /// Overrides the base placement's empty record; the inverse lists inherited from it are not
        /// written here either.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (PlacementLocation == null)
                p21File.Write("$");
            else if (PlacementLocation.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + PlacementLocation.EIN);

            p21File.Write(",");
            if (PlacementRefDirection == null)
                p21File.Write("$");
            else if (PlacementRefDirection.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + PlacementRefDirection.EIN);

            p21File.Write(")");
        }
    }
}
