// Stand-in for the steel automation COM library: a weld point joining parts, with its upper and lower seam.
using System.Collections.Generic;
using System.Linq;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class WeldClass : AstObject, Weld
    {
        public WeldClass(eWeldType type, double thickness, Point3d point, CS3d cs) : base(eClassType.kAstWeldLevel1)
        {
            Point = new Point3dClass(); Point.setFrom(point);
            CS = new CS3dClass(); CS.setFrom(cs);
            Seams[eWeldSeam.kUpperSeam] = (type, thickness);
        }

        public Point3d Point { get; }
        public CS3d CS { get; }
        public Dictionary<eWeldSeam, (eWeldType Type, double Thickness)> Seams { get; } = new Dictionary<eWeldSeam, (eWeldType, double)>();
        public eAssembleLocation AssemblyLocation { get; set; }
        public double Length { get; private set; }
        public int Continuous { get; private set; }
        public string Text { get; private set; } = "";
        public List<IAstObject> Connected { get; } = new List<IAstObject>();

        public void ChangeSeamType(eWeldSeam seam, eWeldType type, eWeldSurface surface, eWeldSeamExecType exec, double thickness, double offset) => Seams[seam] = (type, thickness);
        public void ChangeWeldInfos(double length, int continuous, string text) => (Length, Continuous, Text) = (length, continuous, text);

        public void Connect(AstObjectsArr objects, eAssembleLocation location)
        {
            AssemblyLocation = location;
            foreach (IAstObject o in objects) Connected.Add(o);
        }

        public override string Describe() =>
            $"weld at {Point} ({string.Join(", ", Seams.Select(s => $"{s.Key} {s.Value.Type} a={s.Value.Thickness}"))}) joining {string.Join(",", Connected.Select(o => o.Handle))}";
    }
}
