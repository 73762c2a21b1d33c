using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcSoundPressureMeasure: a real written as its value.
    /// </summary>
    public class IfcSoundPressureMeasure : REAL
    {
        public IfcSoundPressureMeasure()
        {
        }

        public IfcSoundPressureMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcSoundPressureMeasure(double value)
        {
            return new IfcSoundPressureMeasure(value);
        }
    }
}
