using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcSoundPowerMeasure: a real written as its value.
    /// </summary>
    public class IfcSoundPowerMeasure : REAL
    {
        public IfcSoundPowerMeasure()
        {
        }

        public IfcSoundPowerMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcSoundPowerMeasure(double value)
        {
            return new IfcSoundPowerMeasure(value);
        }
    }
}
