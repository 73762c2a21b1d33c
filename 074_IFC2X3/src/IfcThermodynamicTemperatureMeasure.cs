using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcThermodynamicTemperatureMeasure: a real written as its value.
    /// </summary>
    public class IfcThermodynamicTemperatureMeasure : REAL
    {
        public IfcThermodynamicTemperatureMeasure()
        {
        }

        public IfcThermodynamicTemperatureMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcThermodynamicTemperatureMeasure(double value)
        {
            return new IfcThermodynamicTemperatureMeasure(value);
        }
    }
}
