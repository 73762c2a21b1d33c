using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcCountMeasure: an integer written as its value.
    /// </summary>
    public class IfcCountMeasure : INTEGER
    {
        public IfcCountMeasure()
        {
        }

        public IfcCountMeasure(int value)
        {
            this.Value = value;
        }

        public static implicit operator IfcCountMeasure(int value)
        {
            return new IfcCountMeasure(value);
        }
    }
}
