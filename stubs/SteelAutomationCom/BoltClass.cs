// Stand-in for the steel automation COM library: a rectangular bolt pattern centred on its CS, bolts along the CS Z axis.
using System.Collections.Generic;
using System.Linq;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class BoltClass : AstObject, Bolt
    {
        /// <summary>Nx by Ny bolts at spacings Dx, Dy along the CS X and Y axes, centred on the CS origin.</summary>
        public BoltClass(string grade, string norm, double dx, double dy, int nx, int ny, double diameter, CS3d cs) : base(eClassType.kInfinitmidScrewBoltPattern)
        {
            (Grade, this.norm, ScrewDiameter, CS) = (grade, norm, diameter, new CS3dClass());
            CS.setFrom(cs);
            for (int i = 0; i < nx; i++)
                for (int j = 0; j < ny; j++)
                {
                    var p = new Point3dClass(); p.setFrom(cs.Origin);
                    var vx = new Vector3dClass(); vx.setFrom(cs.XAxis); vx.Normalize(); vx.Multiply((i - (nx - 1) / 2.0) * dx); p.Add(vx);
                    var vy = new Vector3dClass(); vy.setFrom(cs.YAxis); vy.Normalize(); vy.Multiply((j - (ny - 1) / 2.0) * dy); p.Add(vy);
                    Positions.Add(p);
                }
        }

        public CS3d CS { get; }
        public List<Point3d> Positions { get; } = new List<Point3d>();
        public string norm { get; }
        public string Grade { get; }
        public double ScrewDiameter { get; }
        public string BoltSet { get; set; } = "";
        public double BindingLength { get; set; }
        public double BindingLengthAddition { get; set; }
        public double ScrewLength { get; set; }
        public eAssembleLocation AssemblyLocation { get; set; }
        public double HoleTolerance { get; private set; }
        public List<IAstObject> Connected { get; } = new List<IAstObject>();
        public Dictionary<IAstObject, BoltHoleDefinition> Holes { get; } = new Dictionary<IAstObject, BoltHoleDefinition>();

        public void SetHoleTolerance(double tolerance, bool overrideDefault) => HoleTolerance = tolerance;
        public void ChangeHole(IAstObject holesOn, BoltHoleDefinition hole) => Holes[holesOn] = hole;

        public void Connect(AstObjectsArr objects, eAssembleLocation location)
        {
            AssemblyLocation = location;
            foreach (IAstObject o in objects) Connected.Add(o);
        }

        public override string Describe() =>
            $"{Positions.Count} bolt(s) M{ScrewDiameter:0.#} {norm} {Grade} at {string.Join(" ", Positions)} joining {string.Join(",", Connected.Select(o => o.Handle))}";
    }
}
