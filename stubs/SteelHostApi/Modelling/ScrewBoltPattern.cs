// Stand-in for the steel host's modelling API: a bolt group of screws (standard, set, grade, diameter, hole per connected part).
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class ScrewBoltPattern : BoltPattern
    {
        private readonly Dictionary<int, HoleDefinition> m_holes = new Dictionary<int, HoleDefinition>();

        public string Standard { get; set; } = "";
        public string BoltAssembly { get; set; } = "";
        public string Grade { get; set; } = "";
        public double ScrewDiameter { get; set; }
        public double HoleTolerance { get; set; }

        /// <summary>The hole this pattern makes in its connected part of that index.</summary>
        public HoleDefinition GetHoleDefinition(int index) =>
            m_holes.TryGetValue(index, out HoleDefinition h) ? h : new HoleDefinition { HoleDiameter = ScrewDiameter + HoleTolerance, HoleTolerance = HoleTolerance };

        public void SetHoleDefinition(int index, HoleDefinition hole) => m_holes[index] = hole;

        public override string ToString() => "Bolts " + Standard + " " + BoltAssembly + " " + Grade + " M" + ScrewDiameter;
    
        /// <summary>Length of each screw.</summary>
        public double ScrewLength { get; set; }

        /// <summary>The screws' direction (z of the pattern's coordinate system).</summary>
        public Geometry.Vector3d Normal
        {
            get
            {
                CS.GetCoordSystem(out Geometry.Point3d o, out Geometry.Vector3d x, out Geometry.Vector3d y, out Geometry.Vector3d z);
                return z;
            }
        }

        /// <summary>Where each screw crosses the pattern's plane (the origin of its coordinate system here).</summary>
        public virtual void GetMidpoints(out Geometry.Point3d[] points)
        {
            CS.GetCoordSystem(out Geometry.Point3d o, out Geometry.Vector3d x, out Geometry.Vector3d y, out Geometry.Vector3d z);
            points = new[] { o };
        }

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kScrewBoltPattern || base.IsKindOf(type);
}
}
