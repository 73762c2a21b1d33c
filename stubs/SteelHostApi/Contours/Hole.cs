// Stand-in for the steel host's contours API: a round hole of a diameter; the hole-type and slot-orientation enumerations.
namespace Autodesk.AdvanceSteel.Contours
{
    public class Hole
    {
        public enum eHoleType
        {
            kRound,
            kSlotted,
            kCountersunk,
            kThreaded,
            kSlotTent,
            kSlotStandard,
            kSlotCircular,
            kSlotButtonEnd,
            kRectangular,
            kEllipse,
            kCustomProfile,
            kSimple,
            kCountersunk60,
            kCountersunk90,
            kCounterbore,
            kCounterborebore,
            kTapping
        }

        public enum eSlottedHoleOrientation
        {
            kHorizontalX,
            kVerticalY,
            kArc
        }

        public Hole(double diameter)
        {
            Diameter = diameter;
        }

        public double Diameter { get; set; }
    
        public eHoleType Type { get; set; }
}
}
