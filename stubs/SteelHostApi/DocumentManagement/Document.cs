// Stand-in for the steel host's CAD-link library: a steel document (a drawing with its steel database).
namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class Document : ASDocument
    {
    }
}
