// Stand-in for the CAD host's data-model API: IGenericRepoHelper, the add-in object that keeps repositories in the document's generic storage (registered with the host).
namespace Autodesk.Revit.DB
{
    public interface IGenericRepoHelper
    {
    }
}
