// Stand-in for the CAD host's data-model API: AssetPropertyDistance, an asset property holding a length in a unit.
namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyDistance : AssetProperty
    {
        private readonly ForgeTypeId m_unit;

        public AssetPropertyDistance(string name, double value, ForgeTypeId unit) : base(name, AssetPropertyType.Distance)
        {
            Value = value;
            m_unit = unit;
        }

        public double Value { get; set; }

        public ForgeTypeId GetUnitTypeId() => m_unit;
    }
}
