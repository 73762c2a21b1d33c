// Stand-in for the CAD host's data-model API: FabricationItemFile.
namespace Autodesk.Revit.DB
{
    public class FabricationItemFile : APIObject
    {
    }
}
