// Stand-in for the steel host's structural analysis API: the forces and moments of one load case at a member end.
namespace Autodesk.AdvanceSteel.StructuralAnalysis
{
    public class Effort
    {
        public double Fx { get; set; }
        public double Fy { get; set; }
        public double Fz { get; set; }
        public double Mx { get; set; }
        public double My { get; set; }
        public double Mz { get; set; }
        public string LoadCaseName { get; set; } = "";

        /// <summary>The force and the moment as vectors.</summary>
        public Geometry.Vector3d F
        {
            get => new Geometry.Vector3d(Fx, Fy, Fz);
            set { Fx = value.x; Fy = value.y; Fz = value.z; }
        }

        public Geometry.Vector3d M
        {
            get => new Geometry.Vector3d(Mx, My, Mz);
            set { Mx = value.x; My = value.y; Mz = value.z; }
        }
    }
}
