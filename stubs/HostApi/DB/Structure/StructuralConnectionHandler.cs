// Stand-in for the CAD host's data-model API: StructuralConnectionHandler, the element of a structural connection.
namespace Autodesk.Revit.DB.Structure
{
    public class StructuralConnectionHandler : Element
    {
    }
}
