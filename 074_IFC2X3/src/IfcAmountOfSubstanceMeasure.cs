using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcAmountOfSubstanceMeasure: a real written as its value.
    /// </summary>
    public class IfcAmountOfSubstanceMeasure : REAL
    {
        public IfcAmountOfSubstanceMeasure()
        {
        }

        public IfcAmountOfSubstanceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcAmountOfSubstanceMeasure(double value)
        {
            return new IfcAmountOfSubstanceMeasure(value);
        }
    }
}
