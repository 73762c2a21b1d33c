// Stand-in for the steel host's modelling API: a special part (a block placed by a matrix).
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class SpecialPart : AtomicElement
    {
        public SpecialPart(Matrix3d placement)
        {
            CS = placement;
        }

        public Matrix3d Placement => CS;
        public string BlockName { get; private set; } = "";
        public double Scale { get; set; } = 1;

        /// <summary>Takes its shape from the block of that id.</summary>
        public void SetBlock(CADLink.Database.ObjectId blockId, double scale)
        {
            BlockId = blockId;
            Scale = scale;
        }

        public CADLink.Database.ObjectId BlockId { get; private set; }

        /// <summary>Takes its shape from the block of that name in the given database.</summary>
        public void SetFrom(DocumentManagement.OpenDatabase database, string blockName, bool reserved = false, int reserved2 = 1) => BlockName = blockName;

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
