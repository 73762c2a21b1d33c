using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcSectionalAreaIntegralMeasure: a real written as its value.
    /// </summary>
    public class IfcSectionalAreaIntegralMeasure : REAL
    {
        public IfcSectionalAreaIntegralMeasure()
        {
        }

        public IfcSectionalAreaIntegralMeasure(double value)
        {
            this.Value = value;
        }

        public static implicit operator IfcSectionalAreaIntegralMeasure(double value)
        {
            return new IfcSectionalAreaIntegralMeasure(value);
        }
    }
}
