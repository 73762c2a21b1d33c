namespace Autodesk.Revit.UI
{
  /// <summary>
  /// The icon shown beside a task dialog's main instruction.
  /// </summary>
  public enum TaskDialogIcon
  {
    TaskDialogIconNone,
    TaskDialogIconWarning,
    TaskDialogIconInformation,
  }
}
