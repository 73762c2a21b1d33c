using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcRadioActivityMeasure: a real written as its value.
    /// </summary>
    public class IfcRadioActivityMeasure : REAL
    {
        public IfcRadioActivityMeasure()
        {
        }

        public IfcRadioActivityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcRadioActivityMeasure(double value)
        {
            return new IfcRadioActivityMeasure(value);
        }
    }
}
