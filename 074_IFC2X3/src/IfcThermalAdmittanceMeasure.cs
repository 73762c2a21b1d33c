using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcThermalAdmittanceMeasure: a real written as its value.
    /// </summary>
    public class IfcThermalAdmittanceMeasure : REAL
    {
        public IfcThermalAdmittanceMeasure()
        {
        }

        public IfcThermalAdmittanceMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcThermalAdmittanceMeasure(double value)
        {
            return new IfcThermalAdmittanceMeasure(value);
        }
    }
}
