// Stand-in for the CAD host's data-model API: AssetPropertyBoolean, an asset property holding a bool.
namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyBoolean : AssetProperty
    {
        public AssetPropertyBoolean(string name, bool value) : base(name, AssetPropertyType.Boolean) => Value = value;

        public bool Value { get; set; }
    }
}
