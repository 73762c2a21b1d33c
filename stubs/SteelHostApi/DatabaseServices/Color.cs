// Stand-in for the steel host's managed API: a drawing colour (its red, green and blue parts).
namespace Autodesk.AdvanceSteel.DatabaseServices
{
    public class Color
    {
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
    }
}
