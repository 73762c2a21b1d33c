// Stand-in for the CAD host's data-model API: AssetPropertyEnum, an asset property holding a int.
namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyEnum : AssetProperty
    {
        public AssetPropertyEnum(string name, int value) : base(name, AssetPropertyType.Enum) => Value = value;

        public int Value { get; set; }
    }
}
