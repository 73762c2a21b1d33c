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
    }
}
