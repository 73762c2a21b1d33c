using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcModulusOfElasticityMeasure: a real written as its value.
    /// </summary>
    public class IfcModulusOfElasticityMeasure : REAL
    {
        public IfcModulusOfElasticityMeasure()
        {
        }

        public IfcModulusOfElasticityMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcModulusOfElasticityMeasure(double value)
        {
            return new IfcModulusOfElasticityMeasure(value);
        }
    }
}
