using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcDimensionCount: an integer written as its value.
    /// </summary>
    public class IfcDimensionCount : INTEGER
    {
        public IfcDimensionCount()
        {
        }

        public IfcDimensionCount(int value)
        {
            this.Value = value;
        }

        public static implicit operator IfcDimensionCount(int value)
        {
            return new IfcDimensionCount(value);
        }
    }
}
