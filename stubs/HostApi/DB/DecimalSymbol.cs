// Stand-in for the CAD host's data-model API: DecimalSymbol, the decimal separator of displayed numbers.
namespace Autodesk.Revit.DB
{
    public enum DecimalSymbol
    {
        Dot,
        Comma
    }
}
