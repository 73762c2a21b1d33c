using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMolecularWeightMeasure: a real written as its value.
    /// </summary>
    public class IfcMolecularWeightMeasure : REAL
    {
        public IfcMolecularWeightMeasure()
        {
        }

        public IfcMolecularWeightMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMolecularWeightMeasure(double value)
        {
            return new IfcMolecularWeightMeasure(value);
        }
    }
}
