using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcIonConcentrationMeasure: a real written as its value.
    /// </summary>
    public class IfcIonConcentrationMeasure : REAL
    {
        public IfcIonConcentrationMeasure()
        {
        }

        public IfcIonConcentrationMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcIonConcentrationMeasure(double value)
        {
            return new IfcIonConcentrationMeasure(value);
        }
    }
}
