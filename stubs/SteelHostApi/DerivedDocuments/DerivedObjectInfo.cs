// Stand-in for the steel host's derived-documents API: what a drawing object shows.
namespace Autodesk.AdvanceSteel.DerivedDocuments
{
    public class DerivedObjectInfo
    {
    }
}
