// Stand-in for the CAD host's data-model API: DigitGroupingSymbol, the thousands separator of a document's units.
namespace Autodesk.Revit.DB
{
    public enum DigitGroupingSymbol
    {
        Comma = 0,
        Dot = 1,
        Space = 2,
        Apostrophe = 3,
        Tick = 4
    }
}
