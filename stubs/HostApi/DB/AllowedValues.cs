// Stand-in for the CAD host's data-model API: AllowedValues, which values a parse accepts.
namespace Autodesk.Revit.DB
{
    public enum AllowedValues
    {
        All,
        NonNegative,
        Positive
    }
}
