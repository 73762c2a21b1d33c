// Stand-in for the CAD host's data-model API: AssetPropertyDouble, an asset property holding a double.
namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyDouble : AssetProperty
    {
        public AssetPropertyDouble(string name, double value) : base(name, AssetPropertyType.Double) => Value = value;

        public double Value { get; set; }
    }
}
