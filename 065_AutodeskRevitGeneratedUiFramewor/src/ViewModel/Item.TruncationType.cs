/*
 * Three text truncation modes; Default comes first, so it is the zero value.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum TruncationType
{
    Default,

    Truncated,

    TruncatedWrapped
}
