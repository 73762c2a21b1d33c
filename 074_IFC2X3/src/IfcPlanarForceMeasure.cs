using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcPlanarForceMeasure: a real written as its value.
    /// </summary>
    public class IfcPlanarForceMeasure : REAL
    {
        public IfcPlanarForceMeasure()
        {
        }

        public IfcPlanarForceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcPlanarForceMeasure(double value)
        {
            return new IfcPlanarForceMeasure(value);
        }
    }
}
