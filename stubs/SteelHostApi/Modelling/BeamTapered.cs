// Stand-in for the steel host's modelling API: a welded beam whose height changes from start to end.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class BeamTapered : Beam
    {
        public BeamTapered(Point3d start, Point3d end, Vector3d up, double startHeight, double endHeight, double webThickness)
            : base("Tapered#@§@#" + startHeight + "x" + endHeight, start, end, up)
        {
            StartHeight = startHeight;
            EndHeight = endHeight;
            WebThickness = webThickness;
        }

        public double StartHeight { get; }
        public double EndHeight { get; }
        public double WebThickness { get; }
    
        /// <summary>Builds the flange and web plates (the beam stays one part here).</summary>
        public void CreateComponents()
        {
        }
}
}
