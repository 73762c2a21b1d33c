// Stand-in for the CAD host's data-model API: LinePatternElement, a line pattern stored in a document.
namespace Autodesk.Revit.DB
{
    public class LinePatternElement : Element
    {
    }
}
