// Stand-in for the CAD host's data-model API: AssetType, the kinds of rendering asset.
namespace Autodesk.Revit.DB.Visual
{
    public enum AssetType
    {
        Appearance,
        Structural,
        Thermal,
        Rendering,
        Content
    }
}
