// Stand-in for the CAD host's data-model API: DigitGroupingAmount, how digits are grouped.
namespace Autodesk.Revit.DB
{
    public enum DigitGroupingAmount
    {
        Three,
        Two
    }
}
