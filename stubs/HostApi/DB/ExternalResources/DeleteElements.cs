// Stand-in for the CAD host's data-model API: DeleteElements, the resolution of a failure that deletes its elements.
namespace Autodesk.Revit.DB
{
    public class DeleteElements
    {
    }
}
