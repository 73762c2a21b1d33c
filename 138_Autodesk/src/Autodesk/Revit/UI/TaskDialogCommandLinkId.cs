namespace Autodesk.Revit.UI
{
  /// <summary>
  /// The command links of a task dialog; each one closes the dialog with the TaskDialogResult of the same name.
  /// </summary>
  public enum TaskDialogCommandLinkId
  {
    CommandLink1 = 1001,
    CommandLink2 = 1002,
    CommandLink3 = 1003,
    CommandLink4 = 1004,
  }
}
