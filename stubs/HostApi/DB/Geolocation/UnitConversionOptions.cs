// Stand-in for the CAD host's data-model API: UnitConversionOptions, the length and angle units geolocation values are given in.
namespace Autodesk.Revit.DB.Geolocation.Services
{
    public class UnitConversionOptions
    {
        private ForgeTypeId m_linearUnit;
        private ForgeTypeId m_angleUnit;

        /// <summary>Internal units: feet and radians.</summary>
        public UnitConversionOptions() : this(UnitTypeId.Feet, UnitTypeId.Radians)
        {
        }

        public UnitConversionOptions(ForgeTypeId linearUnit, ForgeTypeId angleUnit)
        {
            m_linearUnit = linearUnit;
            m_angleUnit = angleUnit;
        }

        public ForgeTypeId GetLinearUnit() => m_linearUnit;

        public ForgeTypeId GetAngleUnit() => m_angleUnit;
        public void SetLinearUnit(ForgeTypeId unit) => m_linearUnit = unit;
        public void SetAngleUnit(ForgeTypeId unit) => m_angleUnit = unit;
    }
}
