// Stand-in for the steel host's modelling API: a rectangular cope at a beam end, on its upper or lower side (length along the beam, height down the section).
namespace Autodesk.AdvanceSteel.Modelling
{
    public class BeamNotchEx : Feature
    {
        public BeamNotchEx(Beam.eEnd end, Beam.eSide side, double length, double height)
        {
            End = end;
            Side = side;
            Length = length;
            Height = height;
        }

        public Beam.eEnd End { get; }
        public Beam.eSide Side { get; }
        public double Length { get; }
        public double Height { get; }
    }
}
