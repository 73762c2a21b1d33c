// Stand-in for the CAD host's data-model API: AssetPropertyInteger, an asset property holding a int.
namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyInteger : AssetProperty
    {
        public AssetPropertyInteger(string name, int value) : base(name, AssetPropertyType.Integer) => Value = value;

        public int Value { get; set; }
    }
}
