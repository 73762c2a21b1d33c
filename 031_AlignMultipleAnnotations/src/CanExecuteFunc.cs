using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace AlignMultipleAnnotations;

/// <summary>
/// Decides, for the active document, whether a bound command is enabled.
/// </summary>
public delegate void CanExecuteFunc(UIDocument uiDoc, CanExecuteEventArgs e);
