using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcShearModulusMeasure: a real written as its value.
    /// </summary>
    public class IfcShearModulusMeasure : REAL
    {
        public IfcShearModulusMeasure()
        {
        }

        public IfcShearModulusMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcShearModulusMeasure(double value)
        {
            return new IfcShearModulusMeasure(value);
        }
    }
}
