using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcKinematicViscosityMeasure: a real written as its value.
    /// </summary>
    public class IfcKinematicViscosityMeasure : REAL
    {
        public IfcKinematicViscosityMeasure()
        {
        }

        public IfcKinematicViscosityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcKinematicViscosityMeasure(double value)
        {
            return new IfcKinematicViscosityMeasure(value);
        }
    }
}
