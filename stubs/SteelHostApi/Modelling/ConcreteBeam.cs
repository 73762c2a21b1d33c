// Stand-in for the steel host's modelling API: a concrete beam.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    /// <summary>
    /// Length offsets are plain stored values, zero until set.
    /// </summary>
    public class ConcreteBeam : Beam
    {
        public ConcreteBeam(string sectionName, Point3d start, Point3d end, Vector3d up) : base(sectionName, start, end, up)
        {
        }

        public double StartLengthOffset { get; set; }
        public double EndLengthOffset { get; set; }

        public void GetLengthOffset(out double startOffset, out double endOffset)
        {
            startOffset = StartLengthOffset;
            endOffset = EndLengthOffset;
        }
    }
}
