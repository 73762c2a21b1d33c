// Stand-in for the CAD host's data-model API: AssetPropertyString, an asset property holding a string.
namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyString : AssetProperty
    {
        public AssetPropertyString(string name, string value) : base(name, AssetPropertyType.String300) => Value = value;

        public string Value { get; set; }
    }
}
