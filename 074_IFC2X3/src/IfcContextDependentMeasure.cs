using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcContextDependentMeasure: a real written as its value.
    /// </summary>
    public class IfcContextDependentMeasure : REAL
    {
        public IfcContextDependentMeasure()
        {
        }

        public IfcContextDependentMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcContextDependentMeasure(double value)
        {
            return new IfcContextDependentMeasure(value);
        }
    }
}
