// Stand-in for the visual-programming host's units: Length.
namespace UnitsUI
{
    public class Length
    {
        public double UnitValue { get; set; }
    }
}
