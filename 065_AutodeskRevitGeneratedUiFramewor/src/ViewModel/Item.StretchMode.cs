/*
 * Four stretch modes; None comes first, so it is the zero value.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum StretchMode
{
    None,

    Uniform,

    UniformToFill,

    Fill,
}
