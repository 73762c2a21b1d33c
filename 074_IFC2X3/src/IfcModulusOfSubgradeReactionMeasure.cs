using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcModulusOfSubgradeReactionMeasure: a real written as its value.
    /// </summary>
    public class IfcModulusOfSubgradeReactionMeasure : REAL
    {
        public IfcModulusOfSubgradeReactionMeasure()
        {
        }

        public IfcModulusOfSubgradeReactionMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcModulusOfSubgradeReactionMeasure(double value)
        {
            return new IfcModulusOfSubgradeReactionMeasure(value);
        }
    }
}
