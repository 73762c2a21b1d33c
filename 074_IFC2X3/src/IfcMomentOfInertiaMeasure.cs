using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcMomentOfInertiaMeasure: a real written as its value.
    /// </summary>
    public class IfcMomentOfInertiaMeasure : REAL
    {
        public IfcMomentOfInertiaMeasure()
        {
        }

        public IfcMomentOfInertiaMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcMomentOfInertiaMeasure(double value)
        {
            return new IfcMomentOfInertiaMeasure(value);
        }
    }
}
