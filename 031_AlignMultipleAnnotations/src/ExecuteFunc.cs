using Autodesk.Revit.UI;

namespace AlignMultipleAnnotations;

/// <summary>
/// Runs a bound command on the active document.
/// </summary>
public delegate void ExecuteFunc(UIDocument uiDoc);
