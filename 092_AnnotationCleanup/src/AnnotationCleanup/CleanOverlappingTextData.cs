/*
 * Declares the delegate shapes for running a command on a UI document and for answering whether
 * that command can run.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace AnnotationCleanup
{
    public delegate void ExecuteFunc( UIDocument uiDocument );

    public delegate void CanExecuteFunc( UIDocument uiDocument, Autodesk.Revit.UI.Events.CanExecuteEventArgs e );
}
