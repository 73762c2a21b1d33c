using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcSectionModulusMeasure: a real written as its value.
    /// </summary>
    public class IfcSectionModulusMeasure : REAL
    {
        public IfcSectionModulusMeasure()
        {
        }

        public IfcSectionModulusMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcSectionModulusMeasure(double value)
        {
            return new IfcSectionModulusMeasure(value);
        }
    }
}
