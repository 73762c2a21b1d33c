// Stand-in for the steel host's modelling API: a shortening (a cut) at a beam end.
namespace Autodesk.AdvanceSteel.Modelling
{
    public class BeamShortening : Feature
    {
        public Beam.eEnd End { get; set; }
        public double ReferenceLength { get; set; }
    }
}
