// Stand-in for the steel host's modelling API: a special part (a block placed by a matrix).
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class SpecialPart : AtomicElement
    {
        public SpecialPart(Matrix3d placement)
        {
            Placement = placement;
        }

        public Matrix3d Placement { get; }
        public string BlockName { get; private set; } = "";
        public double Scale { get; private set; } = 1;

        public override eObjectType Type() => eObjectType.kSpecialPart;

        public void SetBlock(string blockName, double scale)
        {
            BlockName = blockName;
            Scale = scale;
        }

        public override string ToString()
        {
            Placement.GetCoordSystem(out Point3d o, out _, out _, out _);
            return base.ToString() + " " + BlockName + " at " + o;
        }
    }
}
