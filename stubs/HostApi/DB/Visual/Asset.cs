// Stand-in for the CAD host's data-model API: Asset (DB.Visual), a rendering asset; a placeholder for the namespace.
namespace Autodesk.Revit.DB.Visual
{
    public class Asset : APIObject
    {
    }
}
