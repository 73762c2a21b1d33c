// Stand-in for the steel host's arrangement API: how holes or bolts are laid out.
namespace Autodesk.AdvanceSteel.Arrangement
{
    public class Arranger
    {
        public enum eArrangerType
        {
            kArrangerRectangular,
            kArrangerCircle
        }

        public virtual int Count => 1;

        public eArrangerType Type { get; set; }

        /// <summary>Circle arrangement: how many elements, on what radius.</summary>
        public int NumberOfElements { get; set; }
        public double Radius { get; set; }

        /// <summary>Rectangular arrangement: counts, overall length and width, and edge distances wx, wy.</summary>
        public int Nx { get; set; }
        public int Ny { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Wx { get; set; }
        public double Wy { get; set; }
    }
}
