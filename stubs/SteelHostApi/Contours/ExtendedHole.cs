// Stand-in for the steel host's contours API: a hole of a special kind (countersunk, counterbore, tapped).
namespace Autodesk.AdvanceSteel.Contours
{
    public class ExtendedHole : Hole
    {
        public ExtendedHole(eHoleType type) : base(0)
        {
            Type = type;
        }

        public double SunkDepth { get; set; }

        /// <summary>The countersink or thread angle.</summary>
        public double Alpha_e { get; set; }

        public double HeadDiameter { get; set; }

        public bool IsTappingRight { get; set; }
    }
}
