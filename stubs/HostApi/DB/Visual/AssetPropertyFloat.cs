// Stand-in for the CAD host's data-model API: AssetPropertyFloat, an asset property holding a float.
namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyFloat : AssetProperty
    {
        public AssetPropertyFloat(string name, float value) : base(name, AssetPropertyType.Float) => Value = value;

        public float Value { get; set; }
    }
}
