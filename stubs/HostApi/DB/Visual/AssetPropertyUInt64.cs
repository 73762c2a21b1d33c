// Stand-in for the CAD host's data-model API: AssetPropertyUInt64, an asset property holding a ulong.
namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyUInt64 : AssetProperty
    {
        public AssetPropertyUInt64(string name, ulong value) : base(name, AssetPropertyType.UInt64) => Value = value;

        public ulong Value { get; set; }
    }
}
