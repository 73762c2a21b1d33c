// Stand-in for the CAD host's data-model API: an element that holds a structural asset.
namespace Autodesk.Revit.DB
{
    public class PropertySetElement : Element
    {
        private StructuralAsset m_asset;

        public StructuralAsset GetStructuralAsset() => m_asset;

        public void SetStructuralAsset(StructuralAsset asset) => m_asset = asset;
    }
}
