// Stand-in for the steel host's contours API: a slotted hole (diameter and slot length).
namespace Autodesk.AdvanceSteel.Contours
{
    public class SlottedHole : Hole
    {
        public enum eDirection
        {
            kXY,
            kX,
            kY,
            kXaxis
        }

        public SlottedHole(double diameter, double slotLength, eDirection direction) : base(diameter)
        {
            SlotLength = slotLength;
            Direction = direction;
        }

        public double SlotLength { get; }
        public eDirection Direction { get; }
    }
}
