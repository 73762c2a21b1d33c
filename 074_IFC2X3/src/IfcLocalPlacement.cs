using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// A placement relative to another object placement (or to the world when PlacementRelTo is null).
    /// </summary>
    public class IfcLocalPlacement : IfcObjectPlacement
    {
        [ImmediateAttribute]
        public IfcObjectPlacement PlacementRelTo;

        [ImmediateAttribute]
        public IfcAxis2Placement RelativePlacement;

        public IfcLocalPlacement()
        {
        }

        /// <summary>
        /// PlacementRelTo comes before RelativePlacement; the placement select writes itself.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (PlacementRelTo == null)
                p21File.Write("$");
            else if (PlacementRelTo.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + PlacementRelTo.EIN);
            p21File.Write(",");
            RelativePlacement.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
