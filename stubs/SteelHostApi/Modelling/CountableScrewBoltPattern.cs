// Stand-in for the steel host's modelling API: a bolt grid of nx by ny at dx/dy spacing.
namespace Autodesk.AdvanceSteel.Modelling
{
    public class CountableScrewBoltPattern : ScrewBoltPattern
    {
        public int Nx { get; set; } = 1;
        public int Ny { get; set; } = 1;
        public double Dx { get; set; }
        public double Dy { get; set; }

        public override string ToString() => base.ToString() + " " + Nx + "x" + Ny;
    
        /// <summary>The Nx by Ny screws, Dx and Dy apart, centred on the pattern's origin in its plane.</summary>
        public override void GetMidpoints(out Geometry.Point3d[] points)
        {
            CS.GetCoordSystem(out Geometry.Point3d o, out Geometry.Vector3d x, out Geometry.Vector3d y, out Geometry.Vector3d z);
            var list = new System.Collections.Generic.List<Geometry.Point3d>();
            for (int i = 0; i < Nx; i++)
                for (int j = 0; j < Ny; j++)
                    list.Add(new Geometry.Point3d(o).Add(new Geometry.Vector3d(x).Multiply((i - (Nx - 1) / 2.0) * Dx)).Add(new Geometry.Vector3d(y).Multiply((j - (Ny - 1) / 2.0) * Dy)));
            points = list.ToArray();
        }
}
}
