// Stand-in for the CAD host's data-model API: the class of a structural asset.
namespace Autodesk.Revit.DB
{
    public enum StructuralAssetClass
    {
        Undefined,
        Basic,
        Generic,
        Metal,
        Concrete,
        Wood,
        Liquid,
        Gas,
        Plastic
    }
}
