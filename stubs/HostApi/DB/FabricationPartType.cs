// Stand-in for the CAD host's data-model API: FabricationPartType, the type of a fabrication part.
namespace Autodesk.Revit.DB
{
    public class FabricationPartType : ElementType
    {
    }
}
