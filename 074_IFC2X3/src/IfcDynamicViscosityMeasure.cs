using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcDynamicViscosityMeasure: a real written as its value.
    /// </summary>
    public class IfcDynamicViscosityMeasure : REAL
    {
        public IfcDynamicViscosityMeasure()
        {
        }

        public IfcDynamicViscosityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcDynamicViscosityMeasure(double value)
        {
            return new IfcDynamicViscosityMeasure(value);
        }
    }
}
