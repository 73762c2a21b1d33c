// Stand-in for the CAD host's data-model API: Asset (DB.Visual), a rendering asset: a named set of properties.
namespace Autodesk.Revit.DB.Visual
{
    public class Asset : AssetProperties
    {
        public Asset(string name, AssetType assetType) : base(name, AssetPropertyType.Asset) => AssetType = assetType;

        public AssetType AssetType { get; }
    }
}
