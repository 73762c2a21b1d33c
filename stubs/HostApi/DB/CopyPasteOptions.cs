// Stand-in for the CAD host's data-model API: CopyPasteOptions, how copied elements are pasted.
namespace Autodesk.Revit.DB
{
    public class CopyPasteOptions : APIObject
    {
    }
}
