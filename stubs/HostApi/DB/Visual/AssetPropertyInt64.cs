// Stand-in for the CAD host's data-model API: AssetPropertyInt64, an asset property holding a long.
namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyInt64 : AssetProperty
    {
        public AssetPropertyInt64(string name, long value) : base(name, AssetPropertyType.Int64) => Value = value;

        public long Value { get; set; }
    }
}
