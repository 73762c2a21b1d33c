namespace Autodesk.Revit.UI
{
  /// <summary>
  /// The button or command link a task dialog was closed with.
  /// </summary>
  public enum TaskDialogResult
  {
    None = 0,
    Ok = 1,
    Cancel = 2,
    Close = 8,
    CommandLink1 = 1001,
    CommandLink2 = 1002,
    CommandLink3 = 1003,
    CommandLink4 = 1004,
  }
}
