using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcCurvatureMeasure: a real written as its value.
    /// </summary>
    public class IfcCurvatureMeasure : REAL
    {
        public IfcCurvatureMeasure()
        {
        }

        public IfcCurvatureMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcCurvatureMeasure(double value)
        {
            return new IfcCurvatureMeasure(value);
        }
    }
}
