// Stand-in for the CAD host's data-model API: ProjectInfo, the document's one project-information element.
namespace Autodesk.Revit.DB
{
    public class ProjectInfo : Element
    {
    }
}
