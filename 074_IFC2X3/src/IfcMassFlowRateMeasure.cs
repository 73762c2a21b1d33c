using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMassFlowRateMeasure: a real written as its value.
    /// </summary>
    public class IfcMassFlowRateMeasure : REAL
    {
        public IfcMassFlowRateMeasure()
        {
        }

        public IfcMassFlowRateMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMassFlowRateMeasure(double value)
        {
            return new IfcMassFlowRateMeasure(value);
        }
    }
}
